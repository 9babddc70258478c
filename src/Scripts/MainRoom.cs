/*
 * Shows Portal only while no object tagged Spawn_Mobs exists in the scene, checking the tag again
 * every frame.
 */
using UnityEngine;

public class MainRoom : MonoBehaviour
{
    public GameObject Portal;

    private GameObject[] Filter;

    void Start()
    {

    }

    void PortalLojik()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Filter = GameObject.FindGameObjectsWithTag("Spawn_Mobs");
        if (Filter.Length == 0)
        {
            Portal.SetActive(true);
        }
        else
        {
            Portal.SetActive(false);
        }
    }
}
