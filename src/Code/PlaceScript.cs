/*
 * Marks a spot where the player may place the shell. While the player stands in this trigger
 * facing the spot's direction and carrying the shell, MovementManager.canPlace is set and an E
 * prompt is shown. Otherwise, or on leaving, both are cleared.
 */
using UnityEngine;

public class PlaceScript : MonoBehaviour
{
    public bool directionRight = true;
    private PlayerDialogueManager pdm;
    // Start is called before the first frame update
    void Start()
    {
        // A Player-tagged object with a PlayerDialogueManager in its children must exist when this
        // starts.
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
            var movementManager = collision.gameObject.GetComponent<MovementManager>();

            if (directionRight == movementManager.directionRight && movementManager.hasShell)
            {
                movementManager.canPlace = true;
                pdm.SetDialogueBox("E");
            }
            else
            {
                movementManager.canPlace = false;
                pdm.CloseDialogueBox();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            collision.gameObject.GetComponent<MovementManager>().canPlace = false;
            pdm.CloseDialogueBox();
        }
    }
}
