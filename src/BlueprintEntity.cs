/*
 * Reports its body's velocity times mass as force and its mass as weight, adding nothing to the
 * base per-frame update.
 */
using UnityEngine;

public class BlueprintEntity : GameEntity
{
    public override void EntityUpdate()
    {
    }

    public override Vector2 getForce()
    {
        return this.physics.velocity * this.physics.mass;
    }

    public override float getWeight()
    {
        return this.physics.mass;
    }
}
