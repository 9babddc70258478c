/*
 * Automatic weapon. Each frame it aims at the cursor and mirrors vertically when pointing left.
 * While the left button is held, it fires a bullet every starttime seconds if the Player's
 * MainPlayer has at least EnergyUse energy, spending that energy per shot. Bullet spread in
 * range_bullet widens with each shot and narrows again on frames when the button is up.
 */
using UnityEngine;

public class Ak74 : MonoBehaviour
{
    public Transform ShoutDot;
    public GameObject Bulet;
    float timeShout;
    float timeToCooler;
    public float starttime;
    public float range_bullet;
    public int Energy;
    public int EnergyUse;
    public GameObject Player;

    // Start is called before the first frame update
    void Start()
    {
        Energy = Player.GetComponent<MainPlayer>().Energy;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 Direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        float Angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, Angle);

        // Atan2 gives angles from -180 to 180. Outside -90 to 90 the cursor is on the left, so the
        // y scale is made negative to keep the sprite upright.
        if(Angle < 90 && Angle > -90)
        {
            Vector3 scale = transform.localScale;
            scale.y = Mathf.Abs(scale.y);
            transform.localScale = scale;
        } else
        {
            Vector3 scale = transform.localScale;
            scale.y = -Mathf.Abs(scale.y);
            transform.localScale = scale;
        }

        if (timeShout <= 0)
        {
            if (Input.GetMouseButton(0))
            {
                Energy = Player.GetComponent<MainPlayer>().Energy;
                if (Energy >= EnergyUse)
                {
                    // Turning by -90 maps the bullet's local up onto this gun's local right, which
                    // points at the cursor. Spread is a float drawn from -range_bullet to
                    // range_bullet degrees.
                    Instantiate(Bulet, ShoutDot.position, transform.rotation * Quaternion.Euler(0f, 0f, -90 + Random.Range(-range_bullet, range_bullet)));
                    timeShout = starttime;
                    // Spread grows by one degree per shot while below 7.5, so starting from 0 it
                    // stops at 8.
                    if (range_bullet < 7.5)
                    {
                        range_bullet += 1;
                    }

                    Player.GetComponent<MainPlayer>().UseEnergy(EnergyUse);
                }
            }
        }
        else if(timeShout > 0)
        {
            timeShout -= Time.deltaTime;
        }

        if (Input.GetMouseButton(0) == false)
        {
            if(range_bullet > 0)
            {
                // On each frame the button is up, spread shrinks by twice starttime rounded to two
                // decimals. For example, starttime 0.1 removes 0.2 per frame, taking 40 frames to
                // fall from 8.
                range_bullet -= (float)System.Math.Round(starttime, 2) * 2;
            }
        }
    }
}
