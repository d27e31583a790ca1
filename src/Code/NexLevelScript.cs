using UnityEngine;
using UnityEngine.SceneManagement;

public class NexLevelScript : MonoBehaviour
{
    [SerializeField]
    public string level = string.Empty;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Loads the scene named in the inspector. That scene must be included in the build.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            SceneManager.LoadScene(level);
        }
    }
}
