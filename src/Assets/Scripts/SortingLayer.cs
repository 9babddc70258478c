using UnityEngine;

public class SortingLayer : MonoBehaviour
{
    public int SortingOrderLayer;
    private Renderer renderer;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<Renderer>();
    }

    void LateUpdate()
    {
        if(renderer != null)
        {
            // A lower y gives a higher order, so it draws in front. (int) truncates: 0 - 2.5 gives
            // -2.
            renderer.sortingOrder = (int)(SortingOrderLayer - transform.position.y);
        }
    }
}
