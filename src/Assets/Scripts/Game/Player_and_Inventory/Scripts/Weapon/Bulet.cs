using UnityEngine;

public class Bulet : MonoBehaviour
{
    public float BuletSpeed = 300f;
    public float TimerToDestroy = 50f;
    public float Damage = 2f;
    public Rigidbody2D Bullet;
    // Start is called before the first frame update
    void Start()
    {
         
        // A single push along local up at spawn. Shooters rotate the bullet so local up is the aim
        // direction.
        Bullet.AddRelativeForce(Vector2.up * BuletSpeed);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Anything not tagged Player removes the bullet. Contact with the player leaves it in
        // flight.
        if (coll.gameObject.tag != "Player")
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Lifetime in seconds, counted down every frame.
        TimerToDestroy -= Time.deltaTime;
        if (TimerToDestroy <= 0)
        {
            Destroy(gameObject);
        }
    }
}
