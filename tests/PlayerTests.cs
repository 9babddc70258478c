/*
 * Checks the player's behaviour through short engine runs: HUD bars following health and energy,
 * horizontal movement with flipping of the sprite and its weapon holder, reading and writing
 * Save.txt, and pulling in nearby items. Each test builds a player with the scene helpers and sets
 * input or state. It then runs frames with Run and reads the HUD texts, transforms, animator flags
 * or the save file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void BarsShowHealthAndEnergy()
    {
        MainPlayer player = Player();
        // Health starts at 20 here. Energy is raised to 40 so that both bars can be checked at a
        // three-quarter fill below.
        player.Max_Energy = 40;
        Run(0.02f);
        Assert.Equal("20", player.Text_Health.text);
        Assert.Equal("40", player.Text_Energy.text);

        player.GetComponent<Have_Health>().TakeDamage(5);
        player.UseEnergy(10);
        Run(0.02f);
        // 15 of 20 health and 30 of 40 energy both give the 0.75 fill checked next.
        Assert.Equal("15", player.Text_Health.text);
        Assert.Equal(0.75f, player.Image_Helath.fillAmount);
        Assert.Equal("30", player.Text_Energy.text);
        Assert.Equal(0.75f, player.Image_Energy.fillAmount);
    }

    [Fact]
    public void AxesMoveThePlayerAndFlipItWithItsHolder()
    {
        MainPlayer player = Player();
        Animator animator = player.GetComponent<Animator>();
        Input.SetAxis("Horizontal", -1);
        Run(0.5f);
        // A full left axis for half a second ends at x -5, which is a speed of 10 units per
        // second.
        Assert.Equal(-5, player.transform.position.x, 3);
        Assert.True(player.transform.localScale.x < 0 && player.Gun_Holder.transform.localScale.x < 0);
        Assert.True(animator.GetBool("Run?"));

        Input.SetAxis("Horizontal", 1);
        Run(0.02f);
        Assert.True(player.transform.localScale.x > 0 && player.Gun_Holder.transform.localScale.x > 0);
        Input.SetAxis("Horizontal", 0);
        Run(0.02f);
        Assert.False(animator.GetBool("Run?"));
        // The 0.02 s with the axis at 1 moves 10 × 0.02 = 0.2 to the right, and the frames with
        // the axis at 0 add nothing, so -5 + 0.2 = -4.8.
        Assert.Equal(-4.8f, player.transform.position.x, 3);
    }

    /// <summary>
    /// The count is the number after Watering_Can in the save; a save without that line, or an
    /// empty one, shows 0.
    /// </summary>
    [Theory]
    [InlineData("Key 5\nWatering_Can 2\n", 2)]
    [InlineData("Key 5\n", 0)]
    [InlineData("", 0)]
    public void SaveFileIsReadAtStartAndWrittenAtThePortal(string save, int count)
    {
        MainPlayer player = Player(save: save);
        GameObject portal = Make("Portal", 5, 0, tag: "Portal");
        Box(portal, true);
        Run(0.02f);
        Assert.Equal(count.ToString(), player.Text_Watering_Can.text);

        player.CollectItem("Watering_Can");
        // Moving the portal's trigger onto the player causes the save to be written.
        portal.transform.position = player.transform.position;
        Run(0.02f);
        string[] lines = File.ReadAllLines("Save.txt");
        Assert.Contains($"Watering_Can {count + 1}", lines);
        // A Key line in the save is kept as it was, so the file has two lines with it and one
        // without.
        Assert.Equal(save.Contains("Key 5"), lines.Contains("Key 5"));
        Assert.Equal(save.Contains("Key 5") ? 2 : 1, lines.Length);
    }

    /// <summary>
    /// Builds a pickup: a trigger box tagged Item, whose Items component holds its own Rigidbody2D
    /// and the given code.
    /// </summary>
    static GameObject Item(string code, float x, float y)
    {
        GameObject obj = Make(code, x, y, tag: "Item");
        Box(obj, true);
        Items item = obj.AddComponent<Items>();
        item.Item = obj.AddComponent<Rigidbody2D>();
        item.ItemCode = code;
        return obj;
    }

    [Fact]
    public void ItemsInRangeArePulledInAndCollected()
    {
        MainPlayer player = Player();
        Item("Watering_Can", 5, 0);
        Item("Key", 0, -5);
        // Only the can at distance 5 is counted. The Key is also collected but leaves the can text
        // at 1. The can at 9 stays out of reach and unmoved.
        GameObject far = Item("Watering_Can", 9, 0);
        Run(1f);
        Assert.Equal("1", player.Text_Watering_Can.text);
        Assert.Equal(new[] { far }, GameObject.FindGameObjectsWithTag("Item"));
        Assert.Equal(9, far.transform.position.x);
    }
}
