using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    public int Scenee;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Debug.Log("5");
            // Scenee is a build index. Only objects tagged Player trigger the load.
            SceneManager.LoadScene(Scenee);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
