/*
 * Points this object at the mouse cursor and, while the left button is held, spawns the Arrow
 * prefab at ShoutDot once every starttime seconds, with no energy check.
 */
using UnityEngine;

public class Player_Gun_Script : MonoBehaviour
{
    public GameObject Bullet;
    public Transform ShoutDot;
    float timeShout;
    public float starttime;
    public GameObject Arrow;
    public GameObject Wearer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 Direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        float Angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg;
        // The aim angle comes from the cursor's world point minus this object's position,
        // converted from radians to degrees, then offset by Wearer's rotation value.
        transform.rotation = Quaternion.Euler(0f, 0f, Angle - Wearer.transform.rotation.z);

        // timeShout starts at zero, so a held button fires on the first frame. After that it
        // counts down by frame time until the next shot is allowed.
        if (timeShout <= 0)
        {
            if (Input.GetMouseButton(0))
            {
                Instantiate(Arrow, ShoutDot.position, transform.rotation);
                timeShout = starttime;
            }
        }
        else
        {
            timeShout -= Time.deltaTime;
        }
    }
}
