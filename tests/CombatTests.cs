/*
 * Builds small combat scenes in code through SceneTest's helpers and advances them with Run for
 * spans of simulated seconds. It then checks health, deaths, bullet counts, animator flags and mob
 * positions. The mob helpers give each mob layer 2, an Animator, a Rigidbody2D and a child weapon
 * object, and each test wires the rest of the combat script by hand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CombatTests : SceneTest
{
    static GameObject Target(float x, float y)
    {
        GameObject player = Make("Player", x, y, tag: "Player");
        Box(player);
        return player;
    }

    // A mob on layer 2, as the level holds them, with its weapon; the callers set its rays to Layer 1, the Default layer.
    static T Mob<T>(float x, float y, out Rigidbody2D body, out GameObject weapon) where T : MonoBehaviour
    {
        GameObject mob = Make(typeof(T).Name, x, y, tag: "Enemy");
        mob.layer = 2;
        Box(mob);
        mob.AddComponent<Animator>();
        body = mob.AddComponent<Rigidbody2D>();
        weapon = Make("Weapon", 0, 0, mob);
        return mob.AddComponent<T>();
    }

    [Fact]
    public void DamageTakesHealthThatRegeneratesUpToTheMaximum()
    {
        GameObject target = Make("Target");
        Box(target);
        Have_Health health = target.AddComponent<Have_Health>();
        health.TimeRegeneration = 0.1f;
        health.Regenerationwalue = 1;
        GameObject blade = Make("Blade", 5, 0);
        Box(blade, true);
        blade.AddComponent<Rigidbody2D>();
        blade.AddComponent<Have_Damage>().Damage = 5;
        // A first frame with blade and target apart, so moving the blade onto the target later
        // starts a new overlap.
        Run(0.02f);

        blade.transform.position = target.transform.position;
        Run(0.06f);
        // One hit of 5 leaves 15, so the target is expected to start at 20 and to be hit once
        // while the blade stays on it.
        Assert.Equal(15, health.Health_Now);
        Run(1f);
        // A second at 1 per 0.1 s could add 10, but health stops at the 20 it began with.
        Assert.Equal(20, health.Health_Now);
    }

    [Fact]
    public void AMobDiesIntoItsLootAndThePlayerIntoSceneOne()
    {
        Have_Health mob = Make("Mob", 3, 4, tag: "Enemy").AddComponent<Have_Health>();
        mob.Loot = Prefab("Loot", "Loot");
        Have_Health player = Make("Player", tag: "Player").AddComponent<Have_Health>();
        Run(0.02f);

        // Enough damage to kill the mob; its loot should appear where it died, at (3, 4).
        mob.TakeDamage(25);
        Run(0.02f);
        Assert.Equal(0, Count("Enemy"));
        Assert.True(GameObject.FindGameObjectWithTag("Loot").transform.position == new Vector3(3, 4, 0));

        player.TakeDamage(25);
        Assert.True(Engine.Frame());
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MeleeMobChasesThePlayerItSeesThenGoesWhereItLastSawIt()
    {
        Walls(10);
        // The pillar stands between x = 0 and x = -6, so moving the player to -6 later breaks the
        // mob's line of sight.
        Box(Make("Pillar", -3, 0), false, 1, 8);
        GameObject player = Target(0, 0);
        CloseCombatScript mob = Mob<CloseCombatScript>(6, 0, out Rigidbody2D body, out GameObject weapon);
        mob.Mob = mob.gameObject;
        mob.MobWeapon = weapon;
        mob.Moob = body;
        mob.Layer = 1;

        Run(0.4f);
        // The mob should have closed 20 × 0.12 = 2.4 toward the player, ending at x = 3.6.
        Assert.Equal(6 - 20 * 0.12f, body.position.x, 3);
        Assert.True(mob.GetComponent<Animator>().GetBool("Run"));
        Assert.True((weapon.transform.rotation * new Vector3(1, 0, 0)).x < -0.99f);

        player.transform.position = new Vector3(-6, 0, 0);
        Run(1f);
        // The mob ends between 0.85 and 1, just short of x = 0 where it last saw the player, and
        // no longer runs.
        Assert.InRange(body.position.x, 0.85f, 1f);
        Assert.True(mob.GetComponent<Animator>().GetBool("Run") == false);
    }

    [Fact]
    public void RangedMobKeepsFiveToTenFromThePlayerAndFires()
    {
        Walls(20);
        GameObject player = Target(0, 0);
        RangedCombatScript mob = Mob<RangedCombatScript>(15, 0, out Rigidbody2D body, out GameObject weapon);
        mob.Mob = mob.gameObject;
        mob.Weapon = weapon;
        mob.ShoutDot = Make("ShoutDot", 0.5f, 0, weapon).transform;
        mob.Bulet = Prefab("Bulet", "Bulet");
        mob.Moob = body;
        mob.Layer = 1;
        mob.starttime = 0.5f;

        Run(0.5f);
        Assert.True(mob.GetComponent<Animator>().GetBool("Run"));
        Run(1f);
        // It closes from 15 to 10 from the player and holds there. With starttime 0.5 it has fired
        // three Bulet copies in the 1.5 s run so far.
        Assert.InRange(body.position.x, 9.9f, 10f);
        Assert.Equal(3, Count("Bulet"));

        player.transform.position = new Vector3(12, 0, 0);
        Run(1f);
        // The player at 12 is only 2 away, so the mob backs off to about 7, keeping 5 from it.
        Assert.InRange(12 - body.position.x, 5f, 5.1f);
    }

    static N_RangedCombatcript NewRangedMob(float x, float y)
    {
        N_RangedCombatcript mob = Mob<N_RangedCombatcript>(x, y, out Rigidbody2D body, out GameObject weapon);
        mob.Weapon = weapon;
        mob.ShoutDot = Make("ShoutDot", 0.5f, 0, weapon).transform;
        mob.Bulet = Prefab("Bulet", "Bulet");
        mob.Moob = body;
        mob.Layer = 1;
        mob.starttime = 0.5f;
        return mob;
    }

    static N_CloseCombatScript NewMeleeMob(float x, float y)
    {
        N_CloseCombatScript mob = Mob<N_CloseCombatScript>(x, y, out Rigidbody2D body, out GameObject weapon);
        mob.Weapon = weapon;
        mob.Moob = body;
        mob.Layer = 1;
        return mob;
    }

    [Fact]
    public void NewMeleeMobChasesThePlayerOrJoinsARangedAllyThatSeesIt()
    {
        Walls(10);
        // The pillar at x = 2 hides the player from the mob at (5, 0) but not from the ranged ally
        // at (0, 5).
        Box(Make("Pillar", 2, 0), false, 1, 3);
        Target(0, 0);
        NewRangedMob(0, 5);
        N_CloseCombatScript hidden = NewMeleeMob(5, 0);
        N_CloseCombatScript seeing = NewMeleeMob(-5, 0);

        Run(0.1f);
        Assert.Equal(-5 + 5 * 0.12f, seeing.transform.position.x, 3);
        Assert.True(seeing.SeePlayer && !hidden.SeePlayer);
        Vector2 moved = (Vector2)hidden.transform.position - new Vector2(5, 0);
        // Unable to see the player, the hidden mob heads up and left toward the ally at (0, 5).
        Assert.True(moved.x < -0.3f && moved.y > 0.3f);
    }

    [Fact]
    public void NewRangedMobKeepsTwoToFiveAndFiresThenSearchesAndWanders()
    {
        Walls(10);
        Box(Make("Pillar", -3, 0), false, 1, 3);
        GameObject player = Target(0, 0);
        NewMeleeMob(0, -8);
        N_RangedCombatcript mob = NewRangedMob(8, 0);

        Run(1f);
        // The ranged mob closes from 8 to 5 and fires twice in the first second at starttime 0.5.
        Assert.InRange(mob.transform.position.x, 4.88f, 5f);
        Assert.Equal(2, Count("Bulet"));

        player.transform.position = new Vector3(-6, 0, 0);
        Run(0.8f);
        // With the player hidden behind the pillar, the mob goes to the last seen point near the
        // origin, and GoToLast is clear once it arrives.
        Assert.False(mob.GoToLast);
        Vector2 searched = mob.transform.position;
        Assert.True(searched.magnitude < 1.1f);
        Run(3f);
        Assert.True(((Vector2)mob.transform.position - searched).magnitude > 0.1f);
    }

    // With Layer 0, Nothing, a mob's rays find nothing; in the open, neither does its ray toward an ally.
    [Fact]
    public void InTheOpenMobsWhoseRaysFindNothingStandWanderOrJoinAnAlly()
    {
        Target(0, 0);
        CloseCombatScript melee = Mob<CloseCombatScript>(0, -5, out Rigidbody2D body, out GameObject weapon);
        melee.Mob = melee.gameObject;
        melee.MobWeapon = weapon;
        melee.Moob = body;
        RangedCombatScript ranged = Mob<RangedCombatScript>(0, 6, out body, out weapon);
        ranged.Mob = ranged.gameObject;
        ranged.Weapon = weapon;
        ranged.Moob = body;
        N_CloseCombatScript newMelee = NewMeleeMob(5, 0);
        N_RangedCombatcript newRanged = NewRangedMob(-5, 0);
        newMelee.Layer = newRanged.Layer = 0;

        Run(1f);
        // The CloseCombatScript and RangedCombatScript mobs stay exactly where they began, while
        // the N_ mobs have moved off their starting points.
        Assert.True(melee.transform.position == new Vector3(0, -5, 0) && ranged.transform.position == new Vector3(0, 6, 0));
        Assert.True(newMelee.transform.position != new Vector3(5, 0, 0) && newRanged.transform.position != new Vector3(-5, 0, 0));

        NewRangedMob(5, 5);
        Vector3 start = newMelee.transform.position;
        Run(0.1f);
        // The ranged ally at (5, 5) lies above the melee mob, so joining it moves that mob up more
        // than 0.4 in 0.1 s.
        Assert.True(newMelee.transform.position.y - start.y > 0.4f);
    }
}
