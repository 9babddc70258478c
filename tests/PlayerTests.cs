using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void BarsShowHealthAndEnergy()
    {
        MainPlayer player = Player();
        player.Max_Energy = 40;
        Run(0.02f);
        Assert.Equal("20", player.Text_Health.text);
        Assert.Equal("40", player.Text_Energy.text);

        player.GetComponent<Have_Health>().TakeDamage(5);
        player.UseEnergy(10);
        Run(0.02f);
        Assert.Equal("15", player.Text_Health.text);
        Assert.Equal(0.75f, player.Image_Helath.fillAmount);
        Assert.Equal("30", player.Text_Energy.text);
        Assert.Equal(0.75f, player.Image_Energy.fillAmount);
    }
}
