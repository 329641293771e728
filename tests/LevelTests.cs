/*
 * Plays levels with hand-placed enemies and a turret, and checks the fight in detail. It covers
 * the player's ship firing and flying by its keys, and enemies flying patterns and shooting on
 * given steps. It also covers deaths, respawns and game over, the boss bonus and results, and
 * pause and quit. Further tests cover each kind of pickup, coasting, an AI shield bonus and an orb
 * shield stopping a shot. Enemies are made in the Play setup callback, and the Hold, FireUntil and
 * RunUntil helpers advance frames while keys are held or until a condition holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : PlayTest
{
    /// <summary>
    /// A block counts as broken when it still exists but its object is inactive. The b check skips
    /// destroyed blocks, which Unity's object truthiness treats as false.
    /// </summary>
    static bool Broken(shipFrame ship) { return ship.components.Any(b => b && !b.gameObject.activeSelf); }

    [Fact]
    public void TheSelectedShipFiresByItsKeyBreaksAnEnemyThatDiesAndDropsAndItFliesByItsKeys()
    {
        shipFrame enemy = null;
        Level level = Play(l =>
        {
            enemy = Enemy("Drone", new Vector3(0, 5, 0), Drone, Hover);
            // The common rate is 100 and the other two rates are 0, so the drop comes from the
            // common rate.
            enemy.GetComponent<drops>().commonDropRate = 100;
            enemy.GetComponent<drops>().uncommonDropRate = enemy.GetComponent<drops>().rareDropRate = 0;
        });
        shipFrame player = level.Player;
        // The selected ship's name, block total, plasma count and single bomb on the panel are
        // read before anything moves.
        Assert.StartsWith("Striker_", player.name);
        Assert.Equal(33, player.blockTotal);
        Assert.Equal(2, player.plasmaCount);
        Assert.Equal("1", level.bombPanels[0].counter.text);
        // The player starts at (0, -25, 0), the same spot a respawn uses later.
        Assert.Equal(new Vector3(0, -25, 0), player.transform.position);

        // Fires until two enemy blocks are down to 1 HP. The enemy is damaged but not yet broken,
        // and every shot belongs to the player's team 0.
        FireUntil(() => enemy.components.Count(b => b && b.currentHP == 1) == 2);
        Assert.False(Broken(enemy));
        Assert.True(Object.FindObjectsOfType<beam0>().All(s => s.tag == "weapon_p" && s.team == 0));
        // Firing on until the enemy explodes gives one kill and a score of 100, and the credits
        // appear where the enemy died.
        FireUntil(() => enemy.explodeActive);
        Assert.NotEmpty(Object.FindObjectsOfType<Active_Block>());
        Assert.Equal(1, level.control.killCount);
        Assert.Equal(100, level.control.score);
        creditsPickup credits = Object.FindObjectOfType<creditsPickup>();
        Assert.Equal(enemy.transform.position, credits.transform.position);

        // The score climbs to 600 once the credits are taken: 100 for the kill plus the 500 a
        // credits pickup gives, as the pickup test also shows.
        Assert.True(Engine.RunUntil(() => level.control.score == 600, 60 * 20));
        Assert.Equal("600", level.scorebox.text);

        // Holding D for 30 frames moves the ship right by 1 to 10 units, and holding W then moves
        // it up by as much.
        Hold(KeyCode.D, 30);
        Assert.InRange(player.transform.position.x, 1, 10);
        float y = player.transform.position.y;
        Hold(KeyCode.W, 30);
        Assert.InRange(player.transform.position.y, y + 1, y + 10);
        NoExceptions();
    }

    [Fact]
    public void FireFollowsItsRebindingAndTheStickMovesTheShipWhenNoKeyIsHeld()
    {
        Level level = Play(null);
        // Fire is rebound to J at run time. RightControl held for 60 frames fires nothing, while J
        // does.
        InputMap.SetBinding(KeyAction.Fire, ControlType.Keyboard, KeyCode.J);

        Hold(KeyCode.RightControl, 60);
        Assert.Empty(Object.FindObjectsOfType<beam0>());
        Hold(KeyCode.J, 60);
        Assert.NotEmpty(Object.FindObjectsOfType<beam0>());

        // The horizontal axis alone moves the ship left. With D held as well, the ship goes right,
        // so a held key overrides the stick.
        Input.SetAxis("Horizontal", -1);
        Engine.RunUntil(() => false, 30);
        Assert.True(level.Player.transform.position.x < -1);
        Input.SetAxis("Horizontal", 0);
        Input.SetKey(KeyCode.D, true);
        Input.SetAxis("Horizontal", -1);
        float x = level.Player.transform.position.x;
        Engine.RunUntil(() => false, 60);
        Assert.True(level.Player.transform.position.x > x);
        NoExceptions();
    }

    [Fact]
    public void AnEnemyFliesItsPatternAndFiresOnlyOnItsShootSteps()
    {
        shipFrame enemy = null;
        // The steps are zero, +1 and -1 on x, with shooting only on step 1.
        Play(l => enemy = Enemy("Scout", new Vector3(20, 10, 0), Scout, new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(-1, 0, 0) }, new[] { 1 }));
        // For the first 20 frames the ship stays at x 20 and does not shoot.
        Engine.RunUntil(() => false, 20);
        Assert.Equal(20, enemy.transform.position.x);
        Assert.False(enemy.shooting);

        // The shooting step starts and ends, leaving the ship between x 10 and 18. Every shot is
        // an enemy shot, on team 1 with direction -1.
        Assert.True(Engine.RunUntil(() => enemy.shooting));
        Assert.True(Engine.RunUntil(() => !enemy.shooting));
        Assert.InRange(enemy.transform.position.x, 10, 18);
        beam0[] shots = Object.FindObjectsOfType<beam0>();
        Assert.NotEmpty(shots);
        Assert.All(shots, shot => Assert.Equal(("weapon_e", 1, -1), (shot.tag, shot.team, shot.direction)));

        // Once the momentum turns positive, the ship moves right by at least 1 unit and stays at
        // or below 21 until its next shooting step. That step fires new shots.
        Assert.True(Engine.RunUntil(() => enemy.xMomentum > 0));
        float x = enemy.transform.position.x;
        Assert.True(Engine.RunUntil(() => enemy.shooting));
        Assert.InRange(enemy.transform.position.x, x + 1, 21);
        Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<beam0>().Any(b => !shots.Contains(b))));
        NoExceptions();
    }

    [Fact]
    public void EnemyFireDestroysThePlayerWhoRespawnsWhileLivesLastAndThenTheGameIsOver()
    {
        // The Scout hovers at (-1, 0, 0) and shoots on steps 0 and 1.
        Level level = Play(l => Enemy("Scout", new Vector3(-1, 0, 0), Scout, Hover, new[] { 0, 1 }));
        shipFrame first = level.Player;
        Assert.Equal(2, level.control.lives);
        // No life is taken while the ship explodes; lives drop once the replacement appears.
        Assert.True(Engine.RunUntil(() => first.explodeActive));
        Assert.Equal(2, level.control.lives);
        Assert.True(Engine.RunUntil(() => level.Player != first));
        // After the first respawn, lives read 1 and the death count reads 2. The new ship is at
        // the start spot and the old one is inactive.
        Assert.Equal((1, 2), (level.control.lives, level.control.deathCount));
        Assert.Equal(new Vector3(0, -25, 0), level.Player.transform.position);
        Assert.False(first.gameObject.activeSelf);
        Engine.Frame();
        // One frame later, the first life icon shows and the second is hidden.
        Assert.Equal(new[] { true, false }, level.lives.Take(2).Select(l => l.activeSelf));

        // Within 1800 frames the remaining lives run out: lives 0, death count 3 and time stopped
        // at scale 0. The results then show the fail label, with every life icon hidden.
        Assert.True(Engine.RunUntil(() => level.control.gameOver, 60 * 30));
        Assert.Equal((0, 3), (level.control.lives, level.control.deathCount));
        Assert.Equal(0, Time.timeScale);
        Assert.True(level.results.gameObject.activeSelf);
        Engine.Frame();
        Assert.True(level.results.failLabel.activeSelf);
        Assert.All(level.lives, l => Assert.False(l.activeSelf));
        NoExceptions();
    }

    [Fact]
    public void KillingTheBossAddsItsBonusAndSevenSecondsLaterShowsTheResults()
    {
        shipFrame boss = null;
        // The boss is an ordinary Drone with bossFlag set.
        Level level = Play(l => (boss = Enemy("Boss", new Vector3(0, 5, 0), Drone, Hover)).bossFlag = true);

        FireUntil(() => boss.explodeActive);
        Engine.Frame();
        // The expected score of 3100 is 100 for the kill plus a bonus of 3000, as the expression
        // is written.
        Assert.Equal(100 + 1 * (2 + 1) * 1000, level.control.score);
        Assert.True(level.control.bossDelay);
        // The results stay hidden for 360 frames, then show within 70 more. This brackets the
        // seven-second delay at 60 frames a second.
        Engine.RunUntil(() => false, 60 * 6);
        Assert.False(level.results.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => level.results.gameObject.activeSelf, 70));
        Assert.Equal(0, Time.timeScale);
        // When the results show, time is stopped, endRespawn is set, and the complete label shows
        // rather than a game over.
        Assert.True(level.control.endRespawn);
        Engine.Frame();
        Assert.True(level.results.completeLabel.activeSelf);
        Assert.False(level.control.gameOver);
        NoExceptions();
    }

    [Fact]
    public void TheStartKeyPausesAndResumesAndQuitEndsTheRunInAGameOver()
    {
        shipFrame enemy = null;
        Level level = Play(l => enemy = Enemy("Scout", new Vector3(20, 10, 0), Scout, new[] { new Vector3(1, 0, 0) }));
        // Holding P for 2 frames pauses the game. The pause graphic shows, the time scale is 0,
        // and the enemy holds still for 30 frames.
        Hold(KeyCode.P, 2);
        Assert.True(level.pause.pauseState);
        Assert.True(level.pause.pauseGraphic.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Vector3 at = enemy.transform.position;
        Engine.RunUntil(() => false, 30);
        Assert.Equal(at, enemy.transform.position);

        // Escape resumes the game, and the enemy moves again.
        Hold(KeyCode.Escape, 2);
        Assert.False(level.pause.pauseState);
        Assert.False(level.pause.pauseGraphic.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Engine.RunUntil(() => false, 30);
        Assert.NotEqual(at, enemy.transform.position);

        Hold(KeyCode.P, 2);
        // Quitting from pause unpauses, sets lives to 0 and blows up the ship. The run then ends
        // in a game over with one death.
        level.pause.quitGame();
        Assert.False(level.pause.pauseState);
        Assert.Equal(0, level.control.lives);
        Assert.True(level.Player.explodeActive);
        Assert.True(Engine.RunUntil(() => level.control.gameOver));
        Assert.Equal(1, level.control.deathCount);
        Assert.True(level.results.gameObject.activeSelf);
        NoExceptions();
    }

    static void Collect(Level level, string pickup)
    {
        // The pickup appears 6 units above the player. A disabled sprite renderer marks it
        // collected, and its first child is then inactive.
        GameObject drop = Object.Instantiate(level.pickups[pickup], level.Player.transform.position + new Vector3(0, 6, 0), Quaternion.identity);
        Assert.True(Engine.RunUntil(() => !drop.GetComponent<SpriteRenderer>().enabled), pickup + " never collected");
        Assert.False(drop.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void PickupsGiveCreditsALifeBackABombARepairedShipAndAPart()
    {
        // Two part entries are listed, (0,0) and (0,1), and a Part pickup gives one of them.
        Level level = Play(l => l.drops.commonCSV = "0,0 0,1 ");  // a trailing space, as an Inspector field may hold
        Collect(level, "Credits");
        // Credits add 500 to a score of 0.
        Assert.Equal(500, level.control.score);
        Collect(level, "Life");
        // A life raises lives from 2 to 3, and its icon shows one frame later.
        Assert.Equal(3, level.control.lives);
        Engine.Frame();
        Assert.True(level.lives[2].activeSelf);

        // LeftShift drops the one bomb, leaving 0. A Bomb pickup restores 1, which the next press
        // spends.
        Hold(KeyCode.LeftShift, 1);
        Assert.Equal((0, "0"), (level.Player.plasmaRealBombCount, level.bombPanels[0].counter.text));
        Assert.NotEmpty(Object.FindObjectsOfType<plasmaBomb>());
        Collect(level, "Bomb");
        Assert.Equal((1, "1"), (level.Player.plasmaRealBombCount, level.bombPanels[0].counter.text));
        Hold(KeyCode.LeftShift, 1);
        Assert.Equal((0, "0"), (level.Player.plasmaRealBombCount, level.bombPanels[0].counter.text));

        shipFrame damaged = level.Player;
        // Repair swaps in a fresh ship at the same spot and deactivates the damaged one. The new
        // ship builds back to 33 blocks.
        Collect(level, "Repair");
        Assert.NotSame(damaged, level.Player);
        Assert.False(damaged.gameObject.activeSelf);
        Assert.Equal(damaged.transform.position, level.Player.transform.position);
        Assert.True(Engine.RunUntil(() => level.Player.built));
        Assert.Equal(33, level.Player.blockTotal);

        int items = Items();
        Collect(level, "Part");
        Assert.Equal(items + 1, Items());
        // The part lands in blockTrack as one of the listed pairs, and its y picks the hull block
        // named in the notice.
        Vector2 part = level.control.blockTrack.Single();
        Assert.Contains(part, new[] { new Vector2(0, 0), new Vector2(0, 1) });
        Assert.True(level.control.itemPickupNotifier.activeSelf);
        Assert.Equal("Picked up: " + level.blocks.HullBlocks[(int)part.y].name + " block", level.control.itemPickupNotifier.GetComponent<pickupNotification>().textArea.text);
        NoExceptions();
    }

    [Fact]
    public void ATurretFiresFlakOnItsDelayAndDiesToPlayerShotsForItsPoints()
    {
        smallTurret turret = null;
        Level level = Play(l =>
        {
            // The turret is set up as a building with a 3 by 3 collider, 3 HP, a fire delay of 1
            // and a downward target. Its explosion child starts inactive, and it gets six audio
            // sources.
            GameObject go = new GameObject("Turret", typeof(Animator));
            go.transform.position = new Vector3(0, 10, 0);
            go.layer = LayerMask.NameToLayer("Buildings");
            go.tag = "Building";
            go.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
            turret = go.AddComponent<smallTurret>();
            turret.hpMax = 3;
            turret.fireDelay = 1;
            turret.target = new Vector2(0, -1);
            turret.explosionArray = new[] { new GameObject("Explosion") };
            turret.explosionArray[0].transform.SetParent(go.transform);
            turret.explosionArray[0].SetActive(false);
            turret.explosionAudioArray = Enumerable.Range(0, 6).Select(i => go.AddComponent<AudioSource>()).ToArray();
            // something on the weapon layer that is no shot, in the flak's path
            GameObject wreck = new GameObject("Wreck", typeof(BoxCollider2D));
            // Placed 2 units up, in the flak's path.
            wreck.transform.position = new Vector3(0, 2, 0);
            wreck.layer = LayerMask.NameToLayer("Weapon");
        });
        // Flak appears as a child of the turret, on team 1 with ship id -1, and already sits below
        // the turret's y of 10.
        Assert.True(Engine.RunUntil(() => turret.GetComponentInChildren<flak0>() != null));
        flak0 flak = turret.GetComponentInChildren<flak0>();
        Assert.Equal((1, -1), (flak.team, flak.shipID));
        Assert.True(flak.transform.position.y < 10);

        // An untagged turret is dead. The kill scores 500, sets the animator's dead flag and shows
        // the explosion.
        FireUntil(() => turret.tag == "Untagged");
        Assert.Equal(500, level.control.score);
        Assert.True(turret.GetComponent<Animator>().GetBool("dead"));
        Assert.True(turret.explosionArray[0].activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AShipLeftWithoutInputCoastsAndSlowsInsteadOfStoppingDead()
    {
        shipFrame player = Play(null).Player;
        // After 30 frames of D, 10 idle frames leave the x momentum between a tenth and nine
        // tenths of its speed, and the ship still drifts right.
        Hold(KeyCode.D, 30);
        float x = player.transform.position.x, speed = player.xMomentum;
        Assert.True(speed > 0);
        Engine.RunUntil(() => false, 10);
        Assert.InRange(player.xMomentum, speed / 10, speed * 0.9f);
        Assert.True(player.transform.position.x > x);
        // A single frame of A does not reverse the momentum.
        Hold(KeyCode.A, 1);
        Assert.True(player.xMomentum > 0);

        // Upward motion slows the same way once W is released.
        Hold(KeyCode.W, 30);
        speed = player.yMomentum;
        Engine.RunUntil(() => false, 10);
        Assert.InRange(player.yMomentum, speed / 10, speed * 0.9f);
        NoExceptions();
    }

    [Fact]
    public void AnEnemysShieldBonusFromItsAIReachesItsShieldBlocks()
    {
        shipFrame enemy = null;
        Level level = Play(l =>
        {
            // The replace fills an empty entry of the design with 5, the index of the system block
            // whose base shield HP is read next.
            enemy = Enemy("Shielded", new Vector3(0, 20, 0), Drone.Replace("\"0,2,,\"", "\"0,2,5,\""), Hover);
            enemy.GetComponent<aiController>().shieldHP = 3;
        });
        Static_Block shield = enemy.components.Single(b => b && b.isShield);
        // The shield's max and current HP are both its base shield HP plus the AI's 3.
        Assert.Equal((level.blocks.SystemBlocks[5].ShieldHP + 3, level.blocks.SystemBlocks[5].ShieldHP + 3), (shield.maxHP, shield.currentHP));
        NoExceptions();
    }

    [Fact]
    public void AnOrbShieldThatMeetsAnEnemyShotGoesWithIt()
    {
        // Ship 2's LeftShift special leaves an orbBomb in play.
        NewGameInTheHangar();
        SelectShip(2);
        Play(SceneIndex.LEVEL1, l => Enemy("Scout", new Vector3(20, 10, 0), Scout, Hover, new[] { 0, 1 }));
        Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<beam0>().Any(s => s.team == 1)));
        beam0 shot = Object.FindObjectsOfType<beam0>().First(s => s.team == 1);
        // The enemy shot is found before the orb is dropped. It is then given a 2 by 2 collider
        // and moved beside the orb.
        Hold(KeyCode.LeftShift, 1);
        orbBomb orb = Object.FindObjectOfType<orbBomb>();
        shot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        shot.transform.position = orb.transform.position + new Vector3(7, 7, 0);
        Engine.Frame();
        // One frame later, both the shot and the orb are inactive.
        Assert.False(shot.gameObject.activeSelf);
        Assert.False(orb.gameObject.activeSelf);
        NoExceptions();
    }
}
