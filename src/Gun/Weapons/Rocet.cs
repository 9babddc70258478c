/*
 * Homing rocket. Each frame it clears its velocity, re-applies forward force, then sweeps rays out
 * from its nose in one-degree steps to both sides. It turns toward the first ray that hits a
 * collider tagged Ignore Raycast, Enemy or Mob_Weapon. It spawns BOOM and destroys itself on
 * collision or when TimerToDestroy expires.
 */
using UnityEngine;

public class Rocet : MonoBehaviour
{
    public Rigidbody2D Rocett;
    public float BuletSpeed;

    public float TimerToDestroy;

    Vector2 Direction;
    public GameObject BOOM;
    RaycastHit2D hit;

    // Start is called before the first frame update
    void Start()
    {
        Rocett.AddRelativeForce(Vector2.up * BuletSpeed);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        Instantiate(BOOM, transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }

    void Update()
    {
        // Zeroing velocity before adding force each frame stops speed from building up across
        // frames.
        Rocett.velocity = Vector2.zero;
        Rocett.AddRelativeForce(Vector2.up * BuletSpeed);

        Direction = transform.up;

        // At each step the counter-clockwise ray is tested before the clockwise one, so the
        // smallest deviation wins and ties turn counter-clockwise. i runs from 0 to 180, covering
        // a half circle on each side.
        for (float i = 0; i <= 180; i++) {

            Direction = Quaternion.Euler(0, 0, i) * transform.up;
            hit = Physics2D.Raycast(transform.position, Direction);
            if (hit.collider != null && (hit.collider.tag == "Ignore Raycast" || hit.collider.tag == "Enemy" || hit.collider.tag == "Mob_Weapon"))
            {
                // Torque scales with the angle: a target 40 degrees off gives 0.1, and one at 180
                // degrees gives 0.45.
                Rocett.AddTorque(i / 400);
                Debug.Log(i);
                // Returning at the first match applies at most one torque per frame.
                return;
            }

            Direction = Quaternion.Euler(0, 0, -i) * transform.up;
            hit = Physics2D.Raycast(transform.position, Direction * 100);
            if (hit.collider != null && (hit.collider.tag == "Ignore Raycast" || hit.collider.tag == "Enemy" || hit.collider.tag == "Mob_Weapon"))
            {
                Rocett.AddTorque(-i / 400);
                Debug.Log(-i);
                return;
            }
        }
    }

    void LateUpdate()
    {
        // When the lifetime ends, the rocket explodes at its position just as it would on a
        // collision.
        TimerToDestroy -= Time.deltaTime;
        if (TimerToDestroy <= 0)
        {
            Instantiate(BOOM, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
