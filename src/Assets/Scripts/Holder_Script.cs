/*
 * Activates the child whose sibling index equals ActiveWeapon and deactivates every other child.
 * The mouse wheel moves the index up or down, wrapping at both ends, and reapplies the selection.
 */
using UnityEngine;

public class Holder_Script : MonoBehaviour
{
    public int ActiveWeapon;

    void Start()
    {
        WeaponSwitch();
    }

    void WeaponSwitch()
    {
        int i = 0;

        // Enumerating the transform visits children in sibling order. If ActiveWeapon is outside 0
        // to childCount-1, every child ends up inactive.
        foreach (Transform weapon in transform)
        {
            if (i == ActiveWeapon)
            {
                weapon.gameObject.SetActive(true);
            }
            else
            {
                weapon.gameObject.SetActive(false);
            }
            i += 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            // Scrolling up past the last child wraps to the first. With 3 children the order is 0,
            // 1, 2, 0.
            if(ActiveWeapon >= transform.childCount - 1)
            {
                ActiveWeapon = 0;
            }
            else
            {
                ActiveWeapon += 1;
            }
            WeaponSwitch();
        }

        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            // Scrolling down from the first child wraps to the last. With 3 children, 0 becomes 2.
            if (ActiveWeapon <= 0)
            {
                ActiveWeapon = transform.childCount - 1;
            }
            else
            {
                ActiveWeapon -= 1;
            }
            WeaponSwitch();
        }
    }
}
