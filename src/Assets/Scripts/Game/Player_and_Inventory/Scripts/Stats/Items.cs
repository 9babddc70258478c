/*
 * Defines a pickup that slides toward the player once nearby and is collected on contact. Update
 * pulls its rigidbody toward the player with a force that grows with distance. The trigger hands
 * ItemCode to the player's MainPlayer and destroys the pickup.
 */
using UnityEngine;

public class Items : MonoBehaviour
{
    public GameObject Playerr;
    public Rigidbody2D Item;
    Vector3 Direction;

    public string ItemCode;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            MainPlayer player = collision.GetComponent<MainPlayer>();
            if (player != null)
            {
                // The pickup is destroyed even when the Player-tagged object has no MainPlayer
                // component.
                player.CollectItem(ItemCode);

            }

            Destroy(gameObject);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        Playerr = GameObject.FindGameObjectWithTag("Player");
            
        
    }
 
    // Update is called once per frame
    void Update()
    {

        Direction = transform.position-Playerr.transform.position;

        // The squared 2D distance is compared with 75, so the pull applies within about 8.66
        // units.
        if (Direction.x * Direction.x + Direction.y * Direction.y < 75)
        {
            // The force is 10 times the offset toward the player: at 5 units it is 50, and it
            // weakens as the pickup gets closer.
            Item.AddForce(-10*Direction,ForceMode2D.Force);

        }



    }
}
