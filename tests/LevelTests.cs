using UnityEngine;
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
        Assert.Equal(6, renderer.sortingOrder);
        obj.transform.position = new Vector3(0, -2, 0);
        Run(0.02f);
        Assert.Equal(12, renderer.sortingOrder);
    }
}
