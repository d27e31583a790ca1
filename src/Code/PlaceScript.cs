using UnityEngine;

public class PlaceScript : MonoBehaviour
{
    public bool directionRight = true;
    private PlayerDialogueManager pdm;
    // Start is called before the first frame update
    void Start()
    {
        pdm = GameObject.FindWithTag("Player").GetComponentInChildren<PlayerDialogueManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Debug.Log("player");
            var m_manager = collision.gameObject.GetComponent<MovementManager>();

            if (directionRight == m_manager.directionRight && m_manager.hasShell)
            {
                m_manager.canPlace = true;
                pdm.SetDialogueBox("E");
            }
            else
            {
                collision.gameObject.GetComponent<MovementManager>().canPlace = false;
                pdm.CloseDialogueBox();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            var m_manager = collision.gameObject.GetComponent<MovementManager>();
            collision.gameObject.GetComponent<MovementManager>().canPlace = false;
            pdm.CloseDialogueBox();
        }
    }
}
