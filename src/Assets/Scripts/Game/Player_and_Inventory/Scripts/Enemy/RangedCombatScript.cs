/*
 * Controls a ranged enemy that faces the player and checks line of sight with a ray on Layer.
 * While the player is visible, it keeps a distance band: it advances beyond 10 units, retreats at
 * 5 or closer, and holds still in between. It also aims its weapon and fires a bullet whenever its
 * cooldown allows. When sight is lost, it walks to the last seen position and stops within 1 unit
 * of it.
 */
using UnityEngine;

public class RangedCombatScript : MonoBehaviour
{
    public GameObject Mob;
    public GameObject Weapon;
    public GameObject Bulet;
    public Transform ShoutDot;
    public GameObject Player;
    public Rigidbody2D Moob;
    public float speed = 4f;
    /// <summary>
    /// Cooldown in seconds between shots; timeShout is reset to this after each bullet.
    /// </summary>
    public float starttime = 1f;
    /// <summary>
    /// Half-width of the random spread, in degrees, added to each shot's angle.
    /// </summary>
    public float Spread = 5f;
    public float BuletRotation;


    /// <summary>
    /// The cooldown is decremented only on frames where the player is visible, so it pauses while
    /// the player is out of sight.
    /// </summary>
    private float timeShout;

    [SerializeField]
    private float rotateZ;

    public LayerMask Layer;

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
        Player = GameObject.FindGameObjectWithTag("Player");

        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        directionplayer.x = Player.transform.position.x - transform.position.x;
        directionplayer.y = Player.transform.position.y - transform.position.y;

        DistancePlayer = Mathf.Sqrt(directionplayer.x * directionplayer.x + directionplayer.y * directionplayer.y);

        float angle = Mathf.Atan2(directionplayer.y, directionplayer.x) * Mathf.Rad2Deg;
        if (angle < 90 && angle > -90)
        {
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x);

            transform.localScale = scale;
        
            scale = Weapon.transform.localScale;
            scale.y = Mathf.Abs(scale.y);
            scale.x = Mathf.Abs(scale.x);

            Weapon.transform.localScale = scale;
        }
        else
        {
            Vector3 scale = transform.localScale;
            scale.x = -Mathf.Abs(scale.x);

            transform.localScale = scale;
        
            scale = Weapon.transform.localScale;
            scale.y = -Mathf.Abs(scale.y);
            scale.x = -Mathf.Abs(scale.x);

            Weapon.transform.localScale = scale;
        }

        // Normalized here, after the facing check, so both the ray direction and the movement
        // steps below use a unit vector.
        directionplayer /= DistancePlayer;


        // The ray starts from Mob's position and only hits colliders on Layer; the player is
        // visible only if the first hit is tagged Player.
        hit = Physics2D.Raycast(Mob.transform.position, directionplayer, Mathf.Infinity, Layer);

        if (hit.collider != null && hit.collider.tag == "Player")
        {
            // Example with speed 4: at distance 12 the mob advances 4 * fixedDeltaTime, at 7 it
            // stays still with Run false, and at 3 it backs away by the same step.
            if (DistancePlayer >= 10f)
            {
                anim.SetBool("Run", true);
                Moob.MovePosition(Moob.position + directionplayer * speed * Time.fixedDeltaTime);
            }
            else
            {
                anim.SetBool("Run", false);
            }
            if (DistancePlayer <= 5f)
            {
                anim.SetBool("Run", true);

                Moob.MovePosition(Moob.position - directionplayer * speed * Time.fixedDeltaTime);
            }
            else if (DistancePlayer < 10f)
            {
                anim.SetBool("Run", false);
            }
            // The angle is kept in a serialized field, so the current aim angle appears in the
            // Inspector.
            rotateZ = Mathf.Atan2(directionplayer.y, directionplayer.x) * Mathf.Rad2Deg;

            Weapon.transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotateZ);

            lastplayerposition = Player.transform.position;

            search = true;

            if (timeShout <= 0)
            {
                // The -90 degree turn points the spawned object's local up axis along ShoutDot's
                // right axis. A random offset within plus or minus Spread and the fixed
                // BuletRotation are then added.
                Instantiate(Bulet, ShoutDot.position, ShoutDot.transform.rotation * Quaternion.Euler(0, 0, -90 + Random.Range(-Spread, Spread) + BuletRotation));
                timeShout = starttime;
            }
            else
            {
                // The cooldown is decremented only in this else branch, so the frame that fires
                // does not count down.
                timeShout -= Time.deltaTime;
            }
        }
        else
        {
            if (search)
            {
                lastdirectionplayer.x = lastplayerposition.x - Mob.transform.position.x;
                lastdirectionplayer.y = lastplayerposition.y - Mob.transform.position.y;

                // The squared distance is compared with 1, so the mob keeps walking while it is
                // more than 1 unit from the last seen point.
                if (lastdirectionplayer.x * lastdirectionplayer.x + lastdirectionplayer.y * lastdirectionplayer.y > 1)
                {
                    Moob.MovePosition(Moob.position + lastdirectionplayer/Mathf.Sqrt(lastdirectionplayer.x*lastdirectionplayer.x+ lastdirectionplayer.y*lastdirectionplayer.y) * speed * Time.fixedDeltaTime);
                    anim.SetBool("Run", true);

                }
                else
                {
                    anim.SetBool("Run", false);
                    // Clearing search stops further movement until the player is seen again.
                    search = false;
                }


            }
        }



     
    }
}
