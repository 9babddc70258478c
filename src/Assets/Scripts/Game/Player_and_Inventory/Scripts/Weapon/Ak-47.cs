/*
 * Aims a player weapon at the mouse cursor and fires on a cooldown while the left button is held.
 * The weapon is rotated to the cursor angle and its y scale is flipped when pointing left, so the
 * sprite stays upright. Shots spawn at ShoutDot with a random spread, and timeShout counts down
 * between them.
 */
using UnityEngine;

public class Ak_47 : MonoBehaviour
{
    public Transform ShoutDot;
    public double range_bullet = 5f;
    public GameObject Bulet;
    float timeShout;
    public float starttime;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The mouse position is converted to world space; assigning the result to a Vector2 drops
        // z, so only the 2D offset from the weapon is used.
        Vector2 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;

        float rotateZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotateZ);
        if (rotateZ < 90 && rotateZ > -90)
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

        if (timeShout <= 0)
        {

            if (Input.GetMouseButton(0))
            {
                // The -90 degree turn points the spawned object's local up axis along the weapon's
                // aim, and the random offset within plus or minus range_bullet adds spread.
                Instantiate(Bulet, ShoutDot.position, transform.rotation * Quaternion.Euler(0, 0, -90 + Random.Range((float)-range_bullet, (float)range_bullet)));
                timeShout = starttime;
            }
            // This runs on every ready frame whether or not a shot was fired, so the Inspector
            // spread only affects a shot fired on the first ready frame; later shots use 0.1
            // degrees.
            range_bullet = 0.1;

        }
        else
        {
            // The cooldown only counts down while it is positive, and the ready branch does not
            // decrement it.
            if (timeShout > 0)
            {
                timeShout -= Time.deltaTime;
            }
        }



    }
}
