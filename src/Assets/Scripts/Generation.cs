/*
 * Acts as a spawn point. One second after Start it may instantiate a Room at its own position, and
 * after ten seconds it destroys itself. The spawn chance shrinks as the number of objects tagged
 * Rooms grows. If a RoomPoint-tagged trigger entered this one first, nothing is spawned.
 */
using UnityEngine;

public class Generation : MonoBehaviour
{
    public GameObject Room;

    public GameObject[] Filter;
    public GameObject[] Filter2;
    public int MaxChance = 3, MedChance = 2, MinChance;
    public int Chance = 3;

    public int MaxxRooms = 5, MedRooms = 3;

    int rand;
    public bool IsSpawn;
    bool CanSpawn = true;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("RoomPoint"))
        {
            // Once cleared, CanSpawn is never set back, so any overlap before Spawn runs blocks
            // this point for good.
            CanSpawn = false;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // The one-second delay lets trigger events reach OnTriggerEnter2D before the spawn
        // decision reads CanSpawn.
        Invoke("Spawn", 1f);
        Destroy(this.gameObject, 10);
    }

    void Spawn()
    {
        Filter = GameObject.FindGameObjectsWithTag("Rooms");
        // Thresholds are checked from the highest down. With the defaults, 5 or more rooms use
        // MinChance, 3 or 4 use MedChance, and fewer use MaxChance.
        if(Filter.Length >= MaxxRooms)
        {
            Chance = MinChance;
        } else if (Filter.Length >= MedRooms)
        {
            Chance = MedChance;
        } else
        {
            Chance = MaxChance;
        }

        if (CanSpawn)
        {
            // Random.Range(0, Chance) returns 0 to Chance-1, and only 1 spawns a room. Chance 3
            // gives 1 in 3 and Chance 2 gives 1 in 2. The default MinChance of 0 always yields 0
            // and never spawns.
            rand = Random.Range(0, Chance);
            if (rand == 1)
            {
                Instantiate(Room, transform.position, transform.rotation);
                IsSpawn = true;
            } else
            {
                // With at most one Rooms object present a room is forced, so generation always
                // gets past its start.
                if (Filter.Length <= 1)
                {
                    Instantiate(Room, transform.position, transform.rotation);
                    IsSpawn = true;
                }
            }

        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
