/*
 * Rotates this object to point at the mouse cursor each frame, and mirrors it vertically when the
 * cursor is on the left so the sprite stays upright.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Assigning the Vector3 difference to a Vector2 drops z, so camera depth does not affect
        // the angle.
        Vector2 Direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        float Angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, Angle);

        // Inside -90 to 90 degrees the cursor is to the right. Otherwise the y scale is made
        // negative, undoing the flip that rotating past 90 degrees causes.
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
    }
}
