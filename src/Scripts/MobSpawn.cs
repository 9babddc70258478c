/*
 * Runs enemy waves in a room. When the player enters and no Enemy-tagged object exists, it spawns
 * one random mob at each spawn dot. Each later frame that finds no enemies while the player is
 * inside uses up a wave and spawns the next. After the last wave it destroys itself, and the
 * player leaving destroys every enemy in the scene.
 */
using UnityEngine;

public class MobSpawn : MonoBehaviour
{
    public GameObject[] SpawnMobsDots;
    public GameObject[] Mobs;
    public GameObject[] Filter;

    int randMobs;

    int NumberOfWaves;

    bool PlayerInRoom;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes the maximum, so there are 2 to 4 waves.
        NumberOfWaves = Random.Range(2, 5);
    }

    // Update is called once per frame
    void Update()
    {
        Filter = GameObject.FindGameObjectsWithTag("Enemy");

        if(PlayerInRoom && Filter.Length == 0)
        {
            // Trace with 3 waves: entry spawns the first group. The first clear leaves 2 and
            // spawns. The second clear leaves 1 and spawns. The third clear reaches 0 and destroys
            // this spawner, so 3 groups are spawned in all.
            NumberOfWaves -= 1;
            if (NumberOfWaves > 0)
            {
                for (int i = 0; i < SpawnMobsDots.Length; i++)
                {
                    // Each spawn dot independently picks any mob from Mobs, so repeats are
                    // allowed.
                    randMobs = Random.Range(0, Mobs.Length);
                    Instantiate(Mobs[randMobs], SpawnMobsDots[i].transform.position, SpawnMobsDots[i].transform.rotation);
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Leaving destroys all Enemy-tagged objects in the scene, not just this room's. NumberOfWaves
    /// is kept, so re-entry resumes where it stopped.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerInRoom = false;
            Filter = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < Filter.Length; i++)
            {
                Destroy(Filter[i]);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerInRoom = true;
            // Re-entry spawns only if waves remain and no enemies exist anywhere in the scene.
            if (NumberOfWaves > 0)
            {
                Filter = GameObject.FindGameObjectsWithTag("Enemy");
                if (Filter.Length == 0)
                {
                    for (int i = 0; i < SpawnMobsDots.Length; i++)
                    {
                        randMobs = Random.Range(0, Mobs.Length);
                        Instantiate(Mobs[randMobs], SpawnMobsDots[i].transform.position,  SpawnMobsDots[i].transform.rotation);
                    }
                }
            }
        }
    }
}
