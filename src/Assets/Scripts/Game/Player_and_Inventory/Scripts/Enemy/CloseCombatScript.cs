/*
 * Drives a melee enemy toward the player each frame. It measures the vector to the player, turns
 * the body and weapon to face that way, and casts a ray on Layer to check whether the player is
 * visible. While the player is visible, the mob closes in until it is within 1 unit, backs off
 * inside 0.5 units, points its weapon at the player and records where the player stood. When sight
 * is lost, the search flag makes it walk to that recorded point and stop there.
 */
using UnityEngine;

public class CloseCombatScript : MonoBehaviour
{
   
    public GameObject Mob;
    public GameObject MobWeapon;
    public GameObject Player;
    public Rigidbody2D Moob;
    public float speed = 6f;
    public float MobHealth = 10f;
    public float MobDamage = 2f;
    public LayerMask Layer;
    
    
    /// <summary>
    /// Set each frame the player is seen and cleared once the mob is within 1 unit of
    /// lastplayerposition, so the mob walks to the last seen point only after having seen the
    /// player at least once.
    /// </summary>
    bool search = false;

    float DistancePlayer;
    
    Vector2 directionplayer;
    Vector2 lastdirectionplayer;
    Vector2 lastplayerposition;

    RaycastHit2D hit;

    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame

    void Update()
    {
        directionplayer.x = Player.transform.position.x - transform.position.x;
        directionplayer.y = Player.transform.position.y - transform.position.y;

        // Length of the offset to the player, which the range checks below use: 1 is the stop
        // distance and 0.5 the back-off distance.
        DistancePlayer = Mathf.Sqrt(directionplayer.x * directionplayer.x + directionplayer.y * directionplayer.y);

        // Atan2 gives degrees in -180..180; a value strictly between -90 and 90 means the player
        // is to the right (positive x offset), so the body and weapon get positive scales,
        // otherwise negative ones.
        float rotateZ0 = Mathf.Atan2(directionplayer.y, directionplayer.x) * Mathf.Rad2Deg;
        if (rotateZ0 < 90 && rotateZ0 > -90)
        {
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x);

            transform.localScale = scale;
        
            scale = MobWeapon.transform.localScale;
            scale.y = Mathf.Abs(scale.y);
            scale.x = Mathf.Abs(scale.x);

            MobWeapon.transform.localScale = scale;

        }
        else
        {
            Vector3 scale = transform.localScale;
            scale.x = -Mathf.Abs(scale.x);

            transform.localScale = scale;
        
            // Both weapon axes are negated, not just x, unlike the body, which only has its x
            // scale flipped.
            scale = MobWeapon.transform.localScale;
            scale.y = -Mathf.Abs(scale.y);
            scale.x = -Mathf.Abs(scale.x);

            MobWeapon.transform.localScale = scale;
        }

        // The ray starts at Mob's position, has unlimited length and only hits colliders on Layer,
        // so the player counts as visible only when the first such collider is tagged Player.
        hit = Physics2D.Raycast(Mob.transform.position, directionplayer, Mathf.Infinity, Layer);

        if (hit.collider != null && hit.collider.tag == "Player")
        {
           
            // Example with speed 6: at distance 3 the mob steps 6 * fixedDeltaTime along the unit
            // direction, and at 0.7 neither block moves it and Run is false.
            if (DistancePlayer >= 1f) 
            {
                anim.SetBool("Run", true);
                Moob.MovePosition(Moob.position + directionplayer/Mathf.Sqrt(directionplayer.x*directionplayer.x+ directionplayer.y*directionplayer.y) * speed * Time.fixedDeltaTime);
            }
            else
            {
                anim.SetBool("Run", false);
            }
            if (DistancePlayer <= 0.5) 
            {
                anim.SetBool("Run", true);

                // The back-off step uses the raw offset, not the unit vector, so it shrinks as the
                // player gets closer: at 0.4 units it is 0.4 * speed * fixedDeltaTime.
                Moob.MovePosition(Moob.position - directionplayer * speed * Time.fixedDeltaTime);
            }
            else if (DistancePlayer < 1f)
            {
                anim.SetBool("Run", false);
            }
            
            float rotateZ = Mathf.Atan2(directionplayer.y, directionplayer.x) * Mathf.Rad2Deg;
            MobWeapon.transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotateZ);

            // Saved on every sighted frame, so when sight is lost this holds the player's position
            // on the final frame the player was visible.
            lastplayerposition = Player.transform.position;
            
            search = true;
        }
        else
        {
            if (search)
            {
                lastdirectionplayer.x = lastplayerposition.x - Mob.transform.position.x;
                lastdirectionplayer.y = lastplayerposition.y - Mob.transform.position.y;

                // The squared length is compared with 1, so the mob keeps walking while it is more
                // than 1 unit from the last seen point.
                if (lastdirectionplayer.x * lastdirectionplayer.x + lastdirectionplayer.y * lastdirectionplayer.y > 1)
                {
                    Moob.MovePosition(Moob.position + lastdirectionplayer/Mathf.Sqrt(lastdirectionplayer.x*lastdirectionplayer.x+ lastdirectionplayer.y*lastdirectionplayer.y) * speed * Time.fixedDeltaTime);
                    anim.SetBool("Run", true);

                }
                else
                {
                    anim.SetBool("Run", false);
                    // Clearing the flag ends the search; the mob then idles until it sees the
                    // player again.
                    search = false;
                }


            }
        }

        

    }

   
}
