using UnityEngine;
using UnityEngine.Events;

public class Have_Damage : MonoBehaviour
{

    public int Damage = 2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Deals Damage once per trigger entry to a collider holding Have_Health. Staying inside the
    /// trigger deals nothing more.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        Have_Health victim= collision.GetComponent<Have_Health>();
        if (victim!=null)
        {
            victim.TakeDamage(Damage);
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
