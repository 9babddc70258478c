/*
 * Aims the bow at the mouse cursor every frame and fires one Arrow when the left button is
 * released, provided the Player's MainPlayer has at least EnergyUse energy. Pressing resets a
 * charge value and holding builds it up. Energy is read again from MainPlayer on press, hold and
 * release, so the local Energy field is only a snapshot, and the shot spends energy through
 * MainPlayer.UseEnergy.
 */
using UnityEngine;

public class Bow : MonoBehaviour
{
    public GameObject Arrow;
    public Rigidbody2D Arroww;
    public GameObject ShoutDot;
    public float power;
    public float starttime;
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
        // The sprite is turned 45 degrees past the cursor angle. Its art axis is therefore offset
        // from the aim direction, which the spawn rotation below accounts for.
        transform.rotation = Quaternion.Euler(0f, 0f, Angle + 45);

        if (Input.GetMouseButtonDown(0))
        {
            Energy = Player.GetComponent<MainPlayer>().Energy;
            if (Energy >= EnergyUse)
            {
                power = 0;
            }
        }

        if (Input.GetMouseButton(0))
        {
            Energy = Player.GetComponent<MainPlayer>().Energy;
            if (Energy >= EnergyUse)
            {
                if (power < 50)
                {
                    // power rises by one per frame while the button is held and stops at 50. The
                    // cap is reached after 50 frames, so real time depends on frame rate.
                    power += 1;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            Energy = Player.GetComponent<MainPlayer>().Energy;
            if (Energy >= EnergyUse)
            {
                // The arrow takes ShoutDot's rotation turned by -135 degrees plus whole-degree
                // spread from -5 to 4, since integer Random.Range excludes its upper bound.
                Instantiate(Arrow, ShoutDot.transform.position, ShoutDot.transform.rotation * Quaternion.Euler(0f, 0f, -135 + Random.Range(-5, 5)));
                // Energy is spent only after the arrow has been created, and only when the
                // release-time check passed.
                Player.GetComponent<MainPlayer>().UseEnergy(EnergyUse);
            }
        }
    }
}
