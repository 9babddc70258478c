using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine holds one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its own small scene with the engine and runs its frames.
public abstract class SceneTest
{
    protected SceneTest()
    {
        // Every test starts from an empty scene and the same random sequence, so random values
        // such as spread repeat from run to run.
        Engine.Clear();
        UnityEngine.Random.InitState(7);
    }

    protected static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root, and the position given is then relative to
        // its parent.
        obj.transform.SetParent(parent?.transform);
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    protected static BoxCollider2D Box(GameObject obj, bool isTrigger = false, float width = 1, float height = 1)
    {
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.isTrigger = isTrigger;
        box.size = new Vector2(width, height);
        return box;
    }

    // A prefab is an ordinary object under an inactive parent.
    protected static GameObject Prefab(string name, string tag = "Untagged")
    {
        // Each prefab gets its own inactive parent, so the template runs no scripts and tag
        // searches skip it.
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        return Make(name, 0, 0, prefabs, tag);
    }

    // A closed room of wall pieces around the origin, for the mobs' rays to hit.
    protected static void Walls(float half)
    {
        // Walls(3) places 7 pieces on each side. The four corners are placed twice.
        for (float t = -half; t <= half; t++)
        {
            Box(Make("Wall", t, -half, tag: "Wall"));
            Box(Make("Wall", t, half, tag: "Wall"));
            Box(Make("Wall", -half, t, tag: "Wall"));
            Box(Make("Wall", half, t, tag: "Wall"));
        }
    }

    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    protected static void Run(float seconds)
    {
        // The frame count is seconds over deltaTime, rounded. A span shorter than half a frame
        // runs no frames.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            Engine.Frame();
        }
    }

    // The player as the level holds it: health, animator, body, box, the weapon holder and the HUD; Save.txt as given.
    protected static MainPlayer Player(float x = 0, float y = 0, string save = "Watering_Can 0\n")
    {
        // Save.txt is written before the player exists, so the player reads it on its first frame.
        File.WriteAllText("Save.txt", save);
        // The MainCamera tag is how the scene finds its main camera.
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        GameObject obj = Make("Player", x, y, tag: "Player");
        obj.AddComponent<Have_Health>();
        MainPlayer player = obj.AddComponent<MainPlayer>();
        player.player = obj.AddComponent<Rigidbody2D>();
        Box(obj);
        obj.AddComponent<Animator>();
        player.Gun_Holder = Make("Gun_Holder", 0.3f, 0, obj);
        player.Gun_Holder.AddComponent<Holder_Script>();
        GameObject hud = Make("HUD");
        // All HUD parts live on one object, and each field gets a component of its own.
        player.Text_Health = hud.AddComponent<Text>();
        player.Text_Energy = hud.AddComponent<Text>();
        player.Text_Watering_Can = hud.AddComponent<Text>();
        player.Image_Helath = hud.AddComponent<Image>();
        player.Image_Energy = hud.AddComponent<Image>();
        return player;
    }
}
