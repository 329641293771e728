/// <summary>
/// Represents all of the base projectiles.  The actual projectile that is instantiated is a prefab that is generated from a saved file.
/// </summary>
public enum ProjectileType
{
    /// <summary>
    /// None is explicitly 0, so the rest count up from 1: Plasma is 1, Arrow is 10.
    /// </summary>
    None = 0,
    Plasma,
    Rocket,
    Laser,
    Orb,
    Beam,
    DeflectionWave,
    Bullet,
    Cats,
    Sonar,
    Arrow
}
