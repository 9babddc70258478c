/*
 * Controls a ranged enemy using the same priority scheme as N_CloseCombatScript, with the Do flag
 * letting only the first applicable behaviour act. When it sees the player, it keeps a 2 to 5 unit
 * band around them and fires bullets through WEAPON on a cooldown. Otherwise, on roughly one frame
 * in five, it looks for another ranged ally that sees the player. If none is found, it walks to
 * the last seen position, and failing that it wanders between random points. The shot cooldown,
 * timeShout, counts down at the end of every Update, whichever branch ran.
 */
using UnityEngine;

public class N_RangedCombatcript : MonoBehaviour
{
    public Transform ShoutDot;
    public GameObject Bulet;
    public GameObject Weapon;
    public GameObject Player;
    public Rigidbody2D Moob;
    public float speed = 6f;

    /// <summary>
    /// Seconds until the next shot is allowed; WEAPON resets it to starttime after firing, and the
    /// end of Update decrements it.
    /// </summary>
    public float timeShout;
    public float starttime;
    /// <summary>
    /// Half-width of the random spread, in degrees, added to each shot's angle.
    /// </summary>
    public float range_bullet;
    public float TimeToRand = 5f;

    public bool Do = false;

    /// <summary>
    /// Fixed extra angle, in degrees, added to every shot's rotation.
    /// </summary>
    public float BuletRotation;

    public Vector2 directionplayer;
    public Vector2 lastdirectionplayer;
    public Vector2 lastplayerposition;
    

    Animator anim;
    public LayerMask Layer;
    
    float Distanceto;

    RaycastHit2D hit;
    GameObject[] Filter;
    /// <summary>
    /// Set while this enemy sees the player. Other N_RangedCombatcript enemies and
    /// N_CloseCombatScript enemies read it to decide whether to follow this one.
    /// </summary>
    public bool SeePlayer;

    public float RandAngle;
    public Vector2 RandVector;
    public Vector2 RandPosition;

    public bool GoToLast = false;

    /// <summary>
    /// Same movement rules as in N_CloseCombatScript: Nearby means close to within 1 unit,
    /// otherwise hold the 2 to 5 band. It also zeroes the rigidbody velocity whenever it stops, so
    /// no leftover velocity carries the mob.
    /// </summary>
    void Goto(Vector2 position, bool Nearby, float speedM)
    {
        position -= new Vector2(transform.position.x, transform.position.y);

        Distanceto = Mathf.Sqrt(position.x * position.x + position.y * position.y);

        

        if (Nearby)
        {
            if (Distanceto >= 1f)
            {
                anim.SetBool("Run", true);
                Moob.MovePosition(Moob.position + position / Distanceto * speed * speedM * Time.fixedDeltaTime);

            }
            else
            {
                anim.SetBool("Run", false);
                Moob.velocity = Vector2.zero;
            }
        }
        else
        {
            if (Distanceto >= 5f)
            {
                anim.SetBool("Run", true);
                Moob.MovePosition(Moob.position + position / Distanceto * speed * speedM * Time.fixedDeltaTime);

            }
            else
            {
                if (Distanceto <= 2f)
                {
                    anim.SetBool("Run", true);

                    Moob.MovePosition(Moob.position - position / Distanceto * speed * speedM * Time.fixedDeltaTime);
                }
                else
                {
                    anim.SetBool("Run", false);
                    Moob.velocity = Vector2.zero;
                }
            }
        }
    }

    /// <summary>
    /// Aims the weapon along DirectionShot and flips the scales so the body faces right for angles
    /// strictly between -90 and 90. If Shout is true and the cooldown has run out, it also fires
    /// one bullet.
    /// </summary>
    void WEAPON(Vector2 DirectionShot, bool Shout)
    {
        float rotateZ = Mathf.Atan2(DirectionShot.y, DirectionShot.x) * Mathf.Rad2Deg;
        Weapon.transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotateZ);
        if (rotateZ < 90 && rotateZ > -90)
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
        
        



        if (Shout && timeShout <= 0)
        {
            // The bullet spawns at ShoutDot with ShoutDot's rotation turned by -90 degrees, which
            // points the object's local up axis along ShoutDot's right axis. The spread and
            // BuletRotation are then added. Example: range_bullet 5 and BuletRotation 0 give -95
            // to -85.
            Instantiate(Bulet, ShoutDot.position, ShoutDot.transform.rotation * Quaternion.Euler(0, 0, -90 + Random.Range(-range_bullet, range_bullet) + BuletRotation));
            timeShout = starttime;
        }




    }
    /// <summary>
    /// Both targets start at the mob's own position, so the wander branch picks a new point as soon
    /// as it first runs.
    /// </summary>
    void Start()
    {
        anim = GetComponent<Animator>();
        Player = GameObject.FindGameObjectWithTag("Player");

        lastplayerposition = transform.position;
        RandPosition = transform.position;

    }


    void Update()
    {
        Do = true;
        directionplayer.x = Player.transform.position.x - transform.position.x;
        directionplayer.y = Player.transform.position.y - transform.position.y;

        hit = Physics2D.Raycast(transform.position, directionplayer, Mathf.Infinity, Layer);
        if (hit.collider != null && hit.collider.tag == "Player")
        {
            
            WEAPON(new Vector2(Player.transform.position.x - transform.position.x, Player.transform.position.y - transform.position.y), true);
            

            // Nearby is false, so the ranged mob keeps its distance: it approaches beyond 5 units,
            // retreats at 2 or closer, and holds position in between.
            Goto(Player.transform.position, false, 1);
            
            Debug.Log("1");

            lastplayerposition = Player.transform.position;
            GoToLast = true;
            SeePlayer = true;
            Do = false;
            RandPosition = transform.position;
        }
        else
        {
            
            Debug.Log("2");
            SeePlayer = false;

            Filter = GameObject.FindGameObjectsWithTag("Enemy");

            // The integer overload returns 0 to 4, so the ally search runs on about one in five
            // frames where the player is not visible.
            if (Random.Range(0, 5) == 0)
            {
                for (int i = 0; i < Filter.Length; i++)
                {
                    // Skips itself, so its own SeePlayer flag, which is false in this branch
                    // anyway, is never checked.
                    if (Filter[i] != this.gameObject)
                    {
                        N_RangedCombatcript ally = Filter[i].GetComponent<N_RangedCombatcript>();
                        if (ally != null && ally.SeePlayer)
                        {
                            Debug.Log("2.1");
                            // This ray has no layer mask, so any collider, including the ally's
                            // own, can be the first hit.
                            hit = Physics2D.Raycast(transform.position, new Vector2(Filter[i].transform.position.x - transform.position.x,
                                Filter[i].transform.position.y - transform.position.y));

                            Vector2 DirectionF = hit.collider == null ? Vector2.positiveInfinity : new Vector2(hit.transform.position.x - transform.position.x,
                                hit.transform.position.y - transform.position.y);

                            float DistanceToHit = DirectionF.magnitude;

                            DirectionF = new Vector2(Filter[i].transform.position.x - transform.position.x,
                                Filter[i].transform.position.y - transform.position.y);

                            // The mob follows only when the first object hit is farther away than
                            // the ally or nothing is hit. Example: ally 4 away and first hit 6
                            // away means follow.
                            if (DistanceToHit > DirectionF.magnitude)
                            {
                                Goto(Filter[i].transform.position, true, 1);
                                Debug.Log("2.2");

                                Do = false;
                                GoToLast = false;
                            }
                            else
                            {
                                Debug.Log("2.3");
                            }


                        }
                    }
                    Debug.Log("2.4");

                }
            }
           
            
            Debug.Log("2.5");
            Debug.Log(Do&&GoToLast);
            // Reached only when the player is unseen and no ally was followed this frame, and only
            // after the player has been seen at least once.
            if (Do && GoToLast)
            {
                Debug.Log("3");

                Distanceto = (lastplayerposition - new Vector2(transform.position.x, transform.position.y)).magnitude;

                if (Distanceto >= 1f)
                {
                    Debug.Log("4");

                    Goto(lastplayerposition, true, 1);
                    // The Shout argument is false, so the mob faces the last seen point without
                    // firing.
                    WEAPON(lastplayerposition - new Vector2(transform.position.x, transform.position.y), false);
                    Do = false;

                }
                else
                {
                    Debug.Log("5");
                    GoToLast = false;
                    // Clears the chase and resets the wander target so that a new random point is
                    // drawn next.
                    RandPosition = transform.position;

                }
            }
        
            // Wandering happens only if neither following an ally nor chasing the last seen point
            // moved the mob this frame.
            if (Do)
            {
                if(TimeToRand>0){
                    TimeToRand-=Time.deltaTime;
                }
                

                Vector2 DirectionF = RandPosition- new Vector2(transform.position.x, transform.position.y);
                if (DirectionF.magnitude >=1f)
                {

                    if (TimeToRand <= 0)
                    {
                        Debug.Log("6");

                        // Wandering uses 0.3 of speed, slower than the close-combat variant's 0.5.
                        Goto(RandPosition, true, 0.3f);
                        // RandVector is not normalized here, but WEAPON only uses its angle, so
                        // its length does not change the aim.
                        WEAPON(RandVector, false);

                    }

                }
                else
                {
                    
                    Debug.Log("7");
                     // Pauses between wander legs last 0.1 to 2 seconds, longer than the
                     // close-combat variant's maximum of 1.
                     TimeToRand = Random.Range(0.1f,2f);
                     // The integer overload excludes 365, giving a whole-degree angle from 0 to
                     // 364.
                     RandAngle = Random.Range(0,365);
                     RandVector = new Vector2(Mathf.Cos(RandAngle * Mathf.Deg2Rad),Mathf.Sin(RandAngle * Mathf.Deg2Rad));
                     RandVector = RandVector.normalized;
                     hit = Physics2D.Raycast( transform.position,  RandVector, Mathf.Infinity, Layer);

                     // The leg length is random, from 1 up to the distance to the object hit on
                     // Layer, or exactly 1 if the ray hits nothing.
                     RandVector *=Random.Range(1, hit.collider != null ? (hit.transform.position-transform.position).magnitude : 1);  

                     RandPosition = new Vector2(transform.position.x, transform.position.y) + RandVector;

                }
                
               
            }
        }
        // Runs every frame in every branch, so the cooldown keeps running while the player is out
        // of sight.
        if (timeShout > 0)
        {
            timeShout -= Time.deltaTime;
        }




    }


}
