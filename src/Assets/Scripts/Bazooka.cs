/*
 * Aims a launcher at the mouse cursor and mirrors it vertically when pointing left. While the left
 * button is held, it spawns a Rocket at ShoutDot every starttime seconds, as long as the Player's
 * MainPlayer has at least EnergyUse energy, then spends that energy through UseEnergy.
 */
using UnityEngine;

public class Bazooka : MonoBehaviour
{
    float timeShout;
    public float starttime;
    public GameObject Rocket;
    public GameObject ShoutDot;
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

        // Between -90 and 90 degrees the cursor is to the right. Otherwise the y scale is negated
        // so the rotated sprite is not upside down.
        if (Angle < 90 && Angle > -90)
        {
            Vector3 scale = transform.localScale;
            scale.y = Mathf.Abs(scale.y);
            transform.localScale = scale;
        }
        else
        {
            Vector3 scale = transform.localScale;
            scale.y = -Mathf.Abs(scale.y);
            transform.localScale = scale;
        }

        // The cooldown counts down only while positive. After each shot it restarts from
        // starttime, and a held button fires again as soon as it reaches zero.
        if (timeShout <= 0)
        {
            if (Input.GetMouseButton(0))
            {
                // Energy is re-read right before each shot because every weapon spends from the
                // same MainPlayer pool.
                Energy = Player.GetComponent<MainPlayer>().Energy;
                if (Energy >= EnergyUse)
                {
                    // Integer Random.Range yields whole degrees from -5 to 4. The -90 turn aligns
                    // the rocket's up axis with the barrel direction.
                    Instantiate(Rocket, ShoutDot.transform.position, transform.rotation * Quaternion.Euler(0f, 0f, -90 + Random.Range(-5, 5)));
                    timeShout = starttime;
                    Player.GetComponent<MainPlayer>().UseEnergy(EnergyUse);
                }
            }
        }
        else
        {
            timeShout -= Time.deltaTime;
        }
    }
}
