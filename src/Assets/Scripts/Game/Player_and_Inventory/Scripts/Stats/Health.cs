/*
 * Tracks an object's current health against its maximum. TakeDamage subtracts hits, resets the
 * regeneration delay and calls Die when health reaches 0 or below. Update restores health after
 * the delay has passed without damage. Die removes a non-player object and spawns Loot in its
 * place, or reloads scene index 1 for the player.
 */
using UnityEngine;
using UnityEngine.Events;

public class Have_Health : MonoBehaviour
{

    /// <summary>
    /// Maximum health; Health_Now starts at this value and regeneration never raises it above this.
    /// </summary>
    public float Health = 20;
    public GameObject Loot;
    public float Health_Now;
    /// <summary>
    /// Delay before regeneration starts; a value of 0 turns regeneration off entirely.
    /// </summary>
    public float TimeRegeneration;
    public float Regenerationwalue;

    private float TimeToRegeneration;

    void Start()
    {
        TimeToRegeneration = TimeRegeneration;
        
        Health_Now = Health;
    }

    void loot()
    {
        
    }
    
    public void Die()
    {
        if (gameObject.tag != "Player")
        {
            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so transform is still readable when
            // the loot is spawned.
            Instantiate(Loot, transform.position, transform.rotation);
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }

           
        




    }


    public void TakeDamage(int  Damage)
    {
        // Every hit restarts the delay, so regeneration waits for a full TimeRegeneration without
        // damage.
        TimeToRegeneration = TimeRegeneration;
        Health_Now -= Damage;
        if (Health_Now <= 0)
        {
            Die();
        }
    }
    void Update()
    {
        if (TimeRegeneration != 0)
        {
            if (Health_Now != Health)
            {
                // Once the timer passes 0 it is not reset, so Regenerationwalue is added every
                // frame until health is full or another hit arrives.
                TimeToRegeneration -= Time.fixedDeltaTime;
                if (TimeToRegeneration <= 0)
                {
                    Health_Now += Regenerationwalue;
                    // Example: Health 20, Health_Now 19.5 and Regenerationwalue 1 give 20.5, which
                    // is clamped to 20.
                    if (Health_Now > Health)
                    {
                        Health_Now = Health;
                        
                    }
                }
            }
        }

    }
}
