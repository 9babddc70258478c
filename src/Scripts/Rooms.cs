/*
 * Fills this room with one randomly chosen RoomFilling prefab at its own position and rotation. A
 * room whose position is exactly the origin destroys itself instead.
 */
using UnityEngine;

public class Rooms : MonoBehaviour
{
    public GameObject[] RoomFilling;

    private GameObject[] Filter;

    int rand;

    public bool PlayerIn;

    public GameObject SpavnerMoobs;

    // Start is called before the first frame update
    void Start()
    {
        // The comparison is exact, so only a room at precisely (0, 0) is removed.
        if(this.transform.position.x == 0 && this.transform.position.y == 0)
        {
            Destroy(this.gameObject);
        } else { 
            // Integer Random.Range picks any index from 0 to RoomFilling.Length-1.
            rand = Random.Range(0, RoomFilling.Length);
            Filter = GameObject.FindGameObjectsWithTag("Rooms");

            Instantiate(RoomFilling[rand], this.transform.position, this.transform.rotation);
        }
    }
}
