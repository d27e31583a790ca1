using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartGame()
    {
        SceneManager.UnloadSceneAsync("Menu");
        SceneManager.LoadScene("scene1", LoadSceneMode.Single);
    }

    /// <summary>
    /// Application.Quit has no effect in the editor.
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }
}
