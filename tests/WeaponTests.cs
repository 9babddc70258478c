/*
 * Checks weapon switching, firing and projectiles by running frames with scripted mouse input.
 * Weapon hangs a weapon under the player with a ShoutDot child, and spawned projectiles are
 * expected at that child's position. Click holds the left button for 0.02 s and then releases it
 * for 0.02 s. Projectile prefabs are tagged after their weapon, so each weapon's shots can be
 * counted by tag. The last two tests build bullets and a rocket directly and follow them until
 * they hit something or their timers run out.
 */
using UnityEngine;
using Xunit;

public class WeaponTests : SceneTest
{
    /// <summary>
    /// The weapon sits 0.3 to the right of the player and its dot 0.5 further, so before any
    /// turning shots start 0.8 from the player's centre.
    /// </summary>
    static T Weapon<T>(MainPlayer player, out GameObject shoutDot) where T : MonoBehaviour
    {
        GameObject weapon = Make(typeof(T).Name, 0.3f, 0, player.gameObject);
        shoutDot = Make("ShoutDot", 0.5f, 0, weapon);
        return weapon.AddComponent<T>();
    }

    static void Click()
    {
        Input.SetMouseButton(0, true);
        Run(0.02f);
        Input.SetMouseButton(0, false);
        Run(0.02f);
    }

    [Fact]
    public void ScrollCyclesTheActiveWeaponAndWraps()
    {
        MainPlayer player = Player();
        GameObject[] weapons = { Make("Ak74", 0, 0, player.Gun_Holder), Make("Bow", 0, 0, player.Gun_Holder), Make("Sword", 0, 0, player.Gun_Holder) };
        // With no scroll only the first weapon is active. Each step up moves one along, and the
        // third step wraps from index 2 back to 0. A step down from 0 wraps to the last weapon.
        int[] expected = { 0, 1, 2, 0, 2 };
        float[] scrolls = { 0, 1, 1, 1, -1 };
        for (int step = 0; step < scrolls.Length; step++)
        {
            Input.SetAxis("Mouse ScrollWheel", scrolls[step]);
            Run(0.02f);
            for (int i = 0; i < weapons.Length; i++)
            {
                Assert.Equal(i == expected[step], weapons[i].activeSelf);
            }
        }
    }

    /// <summary>
    /// With 4 energy each of the four weapons fires once at 1 energy a shot, leaving 0; with 0
    /// energy none of them fire.
    /// </summary>
    [Theory]
    [InlineData(4, 1)]
    [InlineData(0, 0)]
    public void EnergyWeaponsTurnToTheMouseAndFireWhileEnergyLasts(int energy, int shots)
    {
        MainPlayer player = Player();
        player.Max_Energy = energy;
        Ak74 ak74 = Weapon<Ak74>(player, out GameObject akDot);
        ak74.ShoutDot = akDot.transform;
        ak74.Bulet = Prefab("Ak74 bullet", "Ak74");
        Bazooka bazooka = Weapon<Bazooka>(player, out GameObject bazookaDot);
        bazooka.ShoutDot = bazookaDot;
        bazooka.Rocket = Prefab("Rocket", "Bazooka");
        Players_Gun gun = Weapon<Players_Gun>(player, out GameObject gunDot);
        gun.ShoutDot = gunDot.transform;
        gun.Bulet = Prefab("Bullet", "Players_Gun");
        Bow bow = Weapon<Bow>(player, out GameObject bowDot);
        bow.ShoutDot = bowDot;
        bow.Arrow = Prefab("Arrow", "Bow");
        GameObject[] dots = { akDot, bazookaDot, gunDot, bowDot };
        string[] names = { "Ak74", "Bazooka", "Players_Gun", "Bow" };
        ak74.Player = bazooka.Player = gun.Player = bow.Player = player.gameObject;
        ak74.EnergyUse = bazooka.EnergyUse = gun.EnergyUse = bow.EnergyUse = 1;
        // The three cooldown weapons get a 1 s start time, longer than the whole 0.04 s click.
        ak74.starttime = bazooka.starttime = gun.starttime = 1;

        // The mouse is left of the player, so the guns are expected to point along -x and be
        // flipped vertically.
        Input.mousePosition = new Vector3(-5, 0, 0);
        Click();

        for (int i = 0; i < names.Length; i++)
        {
            GameObject[] fired = GameObject.FindGameObjectsWithTag(names[i]);
            Assert.Equal(shots, fired.Length);
            if (shots > 0)
            {
                // Each projectile appears at its own weapon's ShoutDot.
                Assert.True(fired[0].transform.position == dots[i].transform.position);
            }
        }
        Assert.Equal(energy - 4 * shots, player.Energy);
        Assert.True(ak74.transform.localScale.y < 0 && bazooka.transform.localScale.y < 0 && gun.transform.localScale.y < 0);
        Assert.True((ak74.transform.rotation * new Vector3(1, 0, 0)).x < -0.99f);
    }

    [Fact]
    public void Ak74SpreadGrowsWhileFiringAndBowChargesWhileHeld()
    {
        MainPlayer player = Player();
        Ak74 ak74 = Weapon<Ak74>(player, out GameObject akDot);
        ak74.ShoutDot = akDot.transform;
        // The bow uses this same bullet prefab as its arrow.
        ak74.Bulet = Prefab("Bullet");
        ak74.Player = player.gameObject;
        // A 0.02 s start time lets the Ak74 fire repeatedly while the button is held for 0.2 s,
        // which widens its spread to at least 5.
        ak74.starttime = 0.02f;
        Bow bow = Weapon<Bow>(player, out GameObject bowDot);
        bow.ShoutDot = bowDot;
        bow.Arrow = ak74.Bulet;
        bow.Player = player.gameObject;

        Input.SetMouseButton(0, true);
        Run(0.2f);
        Assert.True(ak74.range_bullet >= 5);
        // Holding the button for 0.2 s brings the bow's power to 10.
        Assert.Equal(10, bow.power);

        float spread = ak74.range_bullet;
        Input.SetMouseButton(0, false);
        // Once the button is released, the spread shrinks within 0.1 s.
        Run(0.1f);
        Assert.True(ak74.range_bullet < spread);
    }

    [Fact]
    public void FreeWeaponsFireAtTheirCooldownWithoutEnergyAndSwordTurns()
    {
        MainPlayer player = Player();
        Ak_47 ak47 = Weapon<Ak_47>(player, out GameObject akDot);
        ak47.ShoutDot = akDot.transform;
        ak47.Bulet = Prefab("Ak-47 bullet", "Ak_47");
        Player_Gun_Script gun = Weapon<Player_Gun_Script>(player, out GameObject gunDot);
        gun.ShoutDot = gunDot.transform;
        gun.Arrow = Prefab("Arrow", "Player_Gun_Script");
        gun.Wearer = player.gameObject;
        // With a 0.3 s start time, holding the button for 0.5 s gives two shots from each of these
        // weapons.
        ak47.starttime = gun.starttime = 0.3f;
        Sword sword = Weapon<Sword>(player, out _);

        Input.mousePosition = new Vector3(-5, 0, 0);
        Input.SetMouseButton(0, true);
        Run(0.5f);
        Assert.Equal(2, Count("Ak_47"));
        Assert.Equal(2, Count("Player_Gun_Script"));
        // These weapons take no energy, so energy stays at its maximum.
        Assert.Equal(player.Max_Energy, player.Energy);
        Assert.True(sword.transform.localScale.y < 0);
        Assert.True((sword.transform.rotation * new Vector3(1, 0, 0)).x < -0.99f);
    }

    /// <summary>
    /// Builds a solid 0.2 by 0.2 box tagged with its own name, so Count can find it, and adds a
    /// body for the projectile script to drive.
    /// </summary>
    static Rigidbody2D Projectile(string name, float x, float y)
    {
        GameObject obj = Make(name, x, y, tag: name);
        Box(obj, false, 0.2f, 0.2f);
        return obj.AddComponent<Rigidbody2D>();
    }

    [Fact]
    public void BulletsFlyUntilTheyHitOrTheirTimerEnds()
    {
        // The Player box at y 2 lies in the bullet's path, and the wall at y 5 lies beyond it.
        Box(Make("Player", 0, 2, tag: "Player"));
        Box(Make("Wall", 0, 5));
        Rigidbody2D body = Projectile("Bulet", 0, 0);
        Bulet bulet = body.gameObject.AddComponent<Bulet>();
        bulet.Bullet = body;
        Rigidbody2D gunBody = Projectile("Gun_Bulet", 10, 0);
        Gun_Bulet gunBulet = gunBody.gameObject.AddComponent<Gun_Bulet>();
        gunBulet.Bulet = gunBody;
        gunBulet.BuletSpeed = 300;
        gunBulet.TimerToDestroy = 0.3f;

        Run(0.5f);
        Assert.Equal(1, Count("Bulet"));
        // After 0.5 s the bullet is still alive at y 3, past the Player box. The fast Gun_Bulet
        // has already ended, through its 0.3 s timer or a hit.
        Assert.Equal(3, body.position.y, 3);
        Assert.Equal(0, Count("Gun_Bulet"));
        Run(0.3f);
        // Within a further 0.3 s the bullet is gone, either at the wall or by its timer.
        Assert.Equal(0, Count("Bulet"));
    }

    [Fact]
    public void RocketSteersToAnEnemyAndLeavesABoomThatFades()
    {
        // The rocket starts at the origin, with the enemy up and to the left at (-3, 3) and a wall
        // above at y 5.
        Rigidbody2D body = Projectile("Rocet", 0, 0);
        Rocet rocket = body.gameObject.AddComponent<Rocet>();
        rocket.Rocett = body;
        rocket.BuletSpeed = 200;
        rocket.TimerToDestroy = 10;
        rocket.BOOM = Prefab("Boom", "Boom");
        rocket.BOOM.AddComponent<Boom>();
        Box(Make("Mob", -3, 3, tag: "Enemy"));
        Box(Make("Wall", 0, 5));

        Run(0.04f);
        // A positive angular velocity is a counter-clockwise turn.
        Assert.True(body.angularVelocity > 0);
        Run(1.3f);
        Assert.Equal(0, Count("Rocet"));
        // The rocket is gone after 1.3 s and one Boom from its prefab remains; that Boom has faded
        // after another 1.3 s.
        Assert.Equal(1, Count("Boom"));
        Run(1.3f);
        Assert.Equal(0, Count("Boom"));
    }
}
