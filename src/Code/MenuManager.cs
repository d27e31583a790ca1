using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Escape toggles the pause panel and freezes or resumes time together with it.
/// </summary>
public class MenuManager : MonoBehaviour
{
    private RectTransform mycanvas;
    // Start is called before the first frame update
    void Start()
    {
        mycanvas = transform.Find("Menu").GetComponent<RectTransform>();
        mycanvas.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // ritornare al menu con esc
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PauseAndUnpause();
        }
    }

    public void PauseAndUnpause()
    {
        mycanvas.gameObject.SetActive(!mycanvas.gameObject.activeSelf);

        if (Time.timeScale > 0.0f)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    public void QuitGame()
    {
        // timeScale persists across scene loads, so it is reset before leaving a paused game.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("Menu");
    }
}
