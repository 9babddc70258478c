/*
 * A projectile pushed once at spawn along its local Rotation direction. It is destroyed on its
 * first collision or when TimerToDestroy runs out.
 */
using UnityEngine;

public class Gun_Bulet : MonoBehaviour
{
    public Rigidbody2D Bulet;
    public Vector2 Rotation = Vector2.up;
    public float BuletSpeed;

    public float TimerToDestroy;

    private bool IsTouch;

    // Start is called before the first frame update
    void Start()
    {
        // A single relative force is applied, not a set velocity, so the resulting speed depends
        // on the Rigidbody2D's mass.
        Bulet.AddRelativeForce(Rotation * BuletSpeed);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Only a flag is set here. LateUpdate performs the destruction later in the same frame
        // cycle.
        IsTouch = true;
    }

    void LateUpdate()
    {
        if (IsTouch)
        {
            Destroy(this.gameObject);
        }

        // The lifetime counts down in real frame time, so a TimerToDestroy of 2 removes the bullet
        // about two seconds after spawning.
        TimerToDestroy -= Time.deltaTime;
        if(TimerToDestroy <= 0)
        {
            Destroy(this.gameObject);
        }

    }
}
