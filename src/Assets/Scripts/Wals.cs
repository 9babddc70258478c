/*
 * Two seconds after Start, either hides Wall and keeps this object active, or shows Wall and
 * deactivates this object. The choice depends on whether a Holl-tagged trigger overlapped it at a
 * different position.
 */
using UnityEngine;

public class Wals : MonoBehaviour
{
    public GameObject Wall;
    bool IsTouchHoll;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Holl")
        {
            // A Holl at the same position, by Vector3's approximate equality, counts as not
            // touching.
            if(transform.position == collision.transform.position)
            {
                IsTouchHoll = false;
            } else
            {
                IsTouchHoll = true;
            }
        }
    }

    /// <summary>
    /// The last trigger event seen decides the outcome. With no Holl contact, IsTouchHoll stays
    /// false and Wall is shown.
    /// </summary>
    void ChangeConfig()
    {
        if (IsTouchHoll)
        {
            Wall.SetActive(false);
            gameObject.SetActive(true);
        } else
        {
            Wall.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The delay gives trigger events time to set IsTouchHoll before the choice is made.
        Invoke("ChangeConfig", 2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
