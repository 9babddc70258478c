// The host, standing in for Unity's editor and the level's scene file: it builds the level scene in code,
// runs its frames with a fixed timeline of input, and prints one line a second.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Build index of this scene; the portal built below leads to Level + 1.
    /// </summary>
    const int Level = 1;

    static void Main()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        // A fixed seed makes random picks such as spawns repeat from run to run, so the printed
        // lines stay the same.
        UnityEngine.Random.InitState(1);
        Engine.Clear(Level);
        MainPlayer player = BuildLevel();
        // Runs 25 seconds of simulated time. Time comes from the frame number times deltaTime
        // rather than a running sum, so rounding does not pile up.
        for (int frame = 1; frame <= 25 / Time.deltaTime; frame++)
        {
            float time = frame * Time.deltaTime;
            SetInput(time);
            // Frame returns true after a scene load, as the tests show when the player dies or
            // steps on the portal. The scene is then built again and the player replaced, so Print
            // reads the live one.
            if (Engine.Frame())
            {
                player = BuildLevel();
            }
            if (frame % 50 == 0)
            {
                Print(time, player);
            }
        }
    }

    // Stand, walk into the room, fire each weapon in turn while sweeping the aim across it, then walk back to the portal.
    static void SetInput(float time)
    {
        // Right for 1.4 s from 1.2 s and left for the same 1.4 s from 18 s, then 0.3 s down toward
        // the portal at (0, -3).
        Input.SetAxis("Horizontal", time >= 1.2f && time < 2.6f ? 1 : time >= 18 && time < 19.4f ? -1 : 0);
        Input.SetAxis("Vertical", time >= 19.4f && time < 19.7f ? -1 : 0);
        // |t % 4 - 2| runs 2, 0, 2, so the angle runs 90°, -90°, 90° every 4 s: at t = 1 it is 0°,
        // at t = 2 it is -90°.
        float aim = (Math.Abs(time % 4 - 2) * 90 - 90) * Mathf.Deg2Rad;
        // A circle of radius 10 around (14, 0); at t = 1 the mouse sits at (24, 0).
        Input.mousePosition = new Vector3(14 + 10 * Mathf.Cos(aim), 10 * Mathf.Sin(aim), 0);
        // Fire is held from 3 s to 18 s, about five seconds for each weapon around the scroll
        // ticks at 8 and 13.
        Input.SetMouseButton(0, time >= 3 && time < 18);
        // The ±0.01 s window picks the single frame landing on 8 or 13 despite float rounding in
        // frame * deltaTime, so each switch is one wheel tick.
        bool scroll = Math.Abs(time - 8) < 0.01f || Math.Abs(time - 13) < 0.01f;
        Input.SetAxis("Mouse ScrollWheel", scroll ? 0.1f : 0);
    }

    static void Print(float time, MainPlayer player)
    {
        Vector3 position = player.transform.position;
        float health = player.GetComponent<Have_Health>().Health_Now;
        Holder_Script holder = player.Gun_Holder.GetComponent<Holder_Script>();
        int weapon = 0;
        string weaponName = "";
        // Only the child whose index equals ActiveWeapon sets the name, in the order BuildLevel
        // adds them: Players_Gun, Bazooka, Player_Gun. An index past the last child leaves the
        // name empty.
        foreach (Transform child in holder.transform)
        {
            weaponName = weapon++ == holder.ActiveWeapon ? child.gameObject.name : weaponName;
        }
        Console.WriteLine($"t={time:0}s player=({position.x:0.0}, {position.y:0.0}) health={health:0.#} energy={player.Energy} " +
            $"watering_cans={player.Text_Watering_Can.text} weapon={weaponName} mobs={GameObject.FindGameObjectsWithTag("Enemy").Length} " +
            $"scene={SceneManager.GetActiveScene().buildIndex}");
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root. The position is set after parenting, so x
        // and y are relative to the parent.
        obj.transform.SetParent(parent?.transform);
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static GameObject Box(GameObject obj, float size = 1, bool isTrigger = false)
    {
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = isTrigger;
        return obj;
    }

    static MainPlayer BuildLevel()
    {
        // Prefabs sit under an inactive object.
        GameObject prefabs = Make("Prefabs", 0, 0);
        // The physics step skips objects inactive in the hierarchy, so these templates are neither
        // moved nor tested for overlaps.
        prefabs.SetActive(false);

        Make("Main Camera", 0, 0, tag: "MainCamera").AddComponent<Camera>();
        GameObject hud = Make("HUD", 0, 0);
        GameObject body = Box(Make("Player", 0, 0, tag: "Player"));
        Have_Health health = body.AddComponent<Have_Health>();
        health.Health = 100;
        health.TimeRegeneration = 3;
        health.Regenerationwalue = 0.05f;
        MainPlayer player = body.AddComponent<MainPlayer>();
        body.AddComponent<Animator>();
        // Per LevelTests the draw order is this base minus the height: at y = 2 the player draws
        // at 98.
        body.AddComponent<SortingLayer>().SortingOrderLayer = 100;
        body.AddComponent<Renderer>();
        player.player = body.AddComponent<Rigidbody2D>();
        player.Text_Health = hud.AddComponent<Text>();
        player.Text_Energy = hud.AddComponent<Text>();
        player.Text_Watering_Can = hud.AddComponent<Text>();
        player.Image_Helath = hud.AddComponent<Image>();
        player.Image_Energy = hud.AddComponent<Image>();
        player.Gun_Holder = Make("Gun_Holder", 0.3f, 0, body);
        player.Gun_Holder.AddComponent<Holder_Script>();

        GameObject bullet = Shot(prefabs, "Bulet");
        bullet.AddComponent<Bulet>().Bullet = bullet.GetComponent<Rigidbody2D>();
        GameObject gunBullet = Shot(prefabs, "Gun_Bulet");
        Gun_Bulet gunBulet = gunBullet.AddComponent<Gun_Bulet>();
        gunBulet.Bulet = gunBullet.GetComponent<Rigidbody2D>();
        gunBulet.BuletSpeed = 600;
        gunBulet.TimerToDestroy = 2;
        gunBulet.Rotation = new Vector2(1, 0);
        GameObject rocket = Shot(prefabs, "Rocet");
        Rocet rocet = rocket.AddComponent<Rocet>();
        rocet.Rocett = rocket.GetComponent<Rigidbody2D>();
        rocet.BuletSpeed = 400;
        rocet.TimerToDestroy = 3;
        rocet.BOOM = Make("BOOM", 0, 0, prefabs);
        rocet.BOOM.AddComponent<Boom>();

        GameObject weapon = Make("Players_Gun", 0, 0, player.Gun_Holder);
        Players_Gun gun = weapon.AddComponent<Players_Gun>();
        gun.ShoutDot = Make("ShoutDot", 0.8f, 0, weapon).transform;
        gun.Bulet = bullet;
        gun.starttime = 0.1f;
        gun.EnergyUse = 1;
        gun.Player = body;
        weapon = Make("Bazooka", 0, 0, player.Gun_Holder);
        Bazooka bazooka = weapon.AddComponent<Bazooka>();
        bazooka.ShoutDot = Make("ShoutDot", 0.8f, 0, weapon);
        bazooka.Rocket = rocket;
        bazooka.starttime = 1;
        bazooka.EnergyUse = 10;
        bazooka.Player = body;
        weapon = Make("Player_Gun", 0, 0, player.Gun_Holder);
        Player_Gun_Script freeGun = weapon.AddComponent<Player_Gun_Script>();
        freeGun.ShoutDot = Make("ShoutDot", 0.8f, 0, weapon).transform;
        freeGun.Arrow = gunBullet;
        freeGun.starttime = 0.3f;
        freeGun.Wearer = body;

        // The main room at the origin, with its portal to the next scene.
        GameObject portal = Box(Make("Portal", 0, -3, Make("Main room", 0, 0), "Portal"), 1, true);
        portal.AddComponent<Portal>().Scenee = Level + 1;
        portal.transform.parent.gameObject.AddComponent<MainRoom>().Portal = portal;

        // A mob room: walls, a spawner that covers it, and its spawn dots.
        GameObject filling = Make("Mob room", 0, 0, prefabs);
        // Each pass lays one block on every side, 17 per side, with corners such as (8, 8) laid
        // twice. Per LevelTests the filling lands on the spawn point at (20, 0), so these walls
        // span x 12 to 28.
        for (int t = -8; t <= 8; t++)
        {
            Box(Make("Wall", t, -8, filling));
            Box(Make("Wall", t, 8, filling));
            Box(Make("Wall", -8, t, filling));
            Box(Make("Wall", 8, t, filling));
        }
        // The 15-unit box reaches ±7.5, exactly the inner faces of the walls at ±8. The overlap
        // test is strict, so touching faces don't count.
        GameObject spawner = Box(Make("Mob spawner", 0, 0, filling, "Spawn_Mobs"), 15, true);
        MobSpawn mobSpawn = spawner.AddComponent<MobSpawn>();
        mobSpawn.SpawnMobsDots = new[] { Make("Dot", 4, 4, filling), Make("Dot", 4, -4, filling), Make("Dot", 6, 0, filling) };
        GameObject loot = Box(Make("Watering_Can", 0, 0, prefabs, "Item"), 0.5f, true);
        Items item = loot.AddComponent<Items>();
        item.Item = loot.AddComponent<Rigidbody2D>();
        item.ItemCode = "Watering_Can";
        // A melee mob without a bullet, and a ranged one firing the Bulet prefab the player's gun
        // also uses; both drop the watering can.
        mobSpawn.Mobs = new[] { Mob(prefabs, loot, null), Mob(prefabs, loot, bullet) };

        // One spawn point, whose room fills itself with the mob room.
        GameObject room = Make("Room", 0, 0, prefabs, "Rooms");
        room.AddComponent<Rooms>().RoomFilling = new[] { filling };
        // Physics reports an overlap only when at least one side has a Rigidbody2D, so the spawn
        // point carries one.
        GameObject point = Box(Make("Room point", 20, 0), 1, true);
        point.AddComponent<Rigidbody2D>();
        point.AddComponent<Generation>().Room = room;
        return player;
    }

    static GameObject Shot(GameObject prefabs, string name)
    {
        // A solid 0.2 box, whose contacts give OnCollisionEnter2D, and a 0.3 trigger, whose
        // overlaps give OnTriggerEnter2D.
        GameObject shot = Box(Box(Make(name, 0, 0, prefabs), 0.2f), 0.3f, true);
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<Have_Damage>();
        return shot;
    }

    // A mob on layer 2 with its weapon: melee without a bullet, ranged with one.
    static GameObject Mob(GameObject prefabs, GameObject loot, GameObject bullet)
    {
        GameObject mob = Box(Make(bullet == null ? "Melee mob" : "Ranged mob", 0, 0, prefabs, "Enemy"));
        mob.layer = 2;
        mob.AddComponent<Animator>();
        Rigidbody2D body = mob.AddComponent<Rigidbody2D>();
        Have_Health health = mob.AddComponent<Have_Health>();
        health.Health = 4;
        health.Loot = loot;
        // The weapon's collider finds the mob's Rigidbody2D through its parent. So it moves with
        // the mob and is never paired with the mob's own box.
        GameObject weapon = Box(Make("Mob weapon", 0, 0, mob, "Mob_Weapon"), 1.2f, true);
        weapon.AddComponent<Have_Damage>();
        if (bullet == null)
        {
            N_CloseCombatScript melee = mob.AddComponent<N_CloseCombatScript>();
            melee.Weapon = weapon;
            melee.Moob = body;
            // Mask 1 is layer 0 only, so the mob's rays pass over other mobs on layer 2.
            melee.Layer = 1;
            return mob;
        }
        N_RangedCombatcript ranged = mob.AddComponent<N_RangedCombatcript>();
        ranged.Weapon = weapon;
        ranged.Moob = body;
        ranged.Layer = 1;
        ranged.ShoutDot = Make("ShoutDot", 1, 0, weapon).transform;
        ranged.Bulet = bullet;
        ranged.starttime = 1;
        return mob;
    }
}
