/*
 * Checks level behaviour on small scenes built with SceneTest's helpers. It covers draw order from
 * height, spawn points that build filled rooms, wall pieces that open into doorways, and a mob
 * room whose waves end in an open portal and a scene change. Each test runs timed spans, then
 * checks counts by tag, activity and positions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void DrawOrderFollowsHeight()
    {
        GameObject obj = Make("Tree", 0, 3.5f);
        Renderer renderer = obj.AddComponent<Renderer>();
        obj.AddComponent<SortingLayer>().SortingOrderLayer = 10;
        Run(0.02f);
        // The order is the base minus the height: 10 - 3.5 = 6.5 gives 6, and 10 - (-2) gives 12.
        Assert.Equal(6, renderer.sortingOrder);
        obj.transform.position = new Vector3(0, -2, 0);
        Run(0.02f);
        Assert.Equal(12, renderer.sortingOrder);
    }

    static void SpawnPoint(GameObject room, float x, float y)
    {
        GameObject point = Make("Point", x, y, tag: "Point");
        Box(point, true);
        point.AddComponent<Rigidbody2D>();
        point.AddComponent<Generation>().Room = room;
    }

    [Fact]
    public void SpawnPointsBuildFilledRoomsUnlessARoomPointBlocksThem()
    {
        GameObject room = Prefab("Room", "Rooms");
        room.AddComponent<Rooms>().RoomFilling = new[] { Prefab("Filling", "Filling") };
        SpawnPoint(room, 20, 0);
        SpawnPoint(room, 0, 0);
        SpawnPoint(room, 0, 20);
        // A RoomPoint over the spawn point at (0, 20) keeps a room from being built there.
        Box(Make("RoomPoint", 0, 20, tag: "RoomPoint"), true);

        Run(0.9f);
        // No room exists after 0.9 s. Within the next 0.2 s one is built at (20, 0), with its
        // filling placed on it.
        Assert.Equal(0, Count("Rooms"));
        Run(0.2f);
        GameObject[] rooms = GameObject.FindGameObjectsWithTag("Rooms");
        Assert.Single(rooms);
        Assert.True(rooms[0].transform.position == new Vector3(20, 0, 0));
        Assert.True(GameObject.FindGameObjectWithTag("Filling").transform.position == new Vector3(20, 0, 0));
        // The spawn points outlast the build but are all gone after nine more seconds.
        Assert.Equal(3, Count("Point"));
        Run(9f);
        Assert.Equal(0, Count("Point"));
    }

    [Fact]
    public void WallPiecesShowADoorwayOnlyOnAHollElsewhere()
    {
        var walls = new GameObject[2];
        var pieces = new GameObject[2];
        // The first holl sits half a unit off its piece and still overlaps it; the second sits
        // exactly on its piece.
        float[] hollOffsets = { 0.5f, 0 };
        for (int i = 0; i < 2; i++)
        {
            pieces[i] = Make("Piece", 10 * i, 0);
            Box(pieces[i], true);
            walls[i] = Make("Wall", 10 * i, 0);
            pieces[i].AddComponent<Wals>().Wall = walls[i];
            GameObject holl = Make("Holl", 10 * i + hollOffsets[i], 0, tag: "Holl");
            Box(holl, true);
            holl.AddComponent<Rigidbody2D>();
        }

        Run(1.9f);
        Assert.True(pieces[0].activeSelf && pieces[1].activeSelf);
        Run(0.2f);
        // Between 1.9 and 2.1 s, the piece over the offset holl stays and its wall hides. The
        // piece over the co-located holl hides and its wall stays.
        Assert.True(pieces[0].activeSelf && !walls[0].activeSelf);
        Assert.True(!pieces[1].activeSelf && walls[1].activeSelf);
    }

    [Fact]
    public void EnteringARoomBringsWavesUntilItsSpawnerGoesAndThePortalOpens()
    {
        GameObject player = Make("Player", tag: "Player");
        Box(player);
        player.AddComponent<Rigidbody2D>();
        GameObject portal = Make("Portal", 0, -5);
        Box(portal, true);
        portal.AddComponent<Portal>().Scenee = 2;
        Make("Main room").AddComponent<MainRoom>().Portal = portal;
        GameObject spawner = Make("Spawner", 20, 0, tag: "Spawn_Mobs");
        Box(spawner, true, 10, 10);
        MobSpawn spawn = spawner.AddComponent<MobSpawn>();
        spawn.SpawnMobsDots = new[] { Make("Dot", 18, 0), Make("Dot", 22, 0) };
        spawn.Mobs = new[] { Prefab("Mob", "Enemy") };
        Run(0.02f);
        // The main room keeps the portal closed while a spawner exists.
        Assert.False(portal.activeSelf);

        player.transform.position = new Vector3(20, 0, 0);
        Run(0.02f);
        Assert.Equal(2, Count("Enemy"));
        player.transform.position = new Vector3(0, 0, 0);
        Run(0.02f);
        Assert.Equal(0, Count("Enemy"));

        player.transform.position = new Vector3(20, 0, 0);
        Run(0.02f);
        int waves = 0;
        // Each pass removes the wave and runs 0.04 s; the cap of 9 ends the loop if the spawner
        // never runs out.
        for (; Count("Enemy") == 2 && waves < 9; waves++)
        {
            foreach (GameObject mob in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                Object.Destroy(mob);
            }
            Run(0.04f);
        }
        Assert.Equal(0, Count("Spawn_Mobs"));
        Assert.InRange(waves, 2, 4);
        Run(0.02f);
        Assert.True(portal.activeSelf);

        player.transform.position = portal.transform.position;
        // Standing on the portal loads scene 2 within the next frame.
        Assert.True(Engine.Frame());
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
