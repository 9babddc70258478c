using UnityEngine;

public class Boom : MonoBehaviour
{
    /// <summary>
    /// Each explosion removes itself 1.3 seconds after it spawns.
    /// </summary>
    float timer = 1.3f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
