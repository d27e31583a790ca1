/*
 * Shows or hides a text prompt on a child named Dialogue. SetDialogueBox and CloseDialogueBox only
 * record the state, and Update applies it each frame. Update also turns the text 180° around y
 * when the player faces left.
 */
using TMPro;
using UnityEngine;

public class PlayerDialogueManager : MonoBehaviour
{
    private bool isActive = false;
    private string text = string.Empty;
    private GameObject dialogueBox;
    private TextMeshPro textMesh;
    private MovementManager player;

    // Start is called before the first frame update
    void Start()
    {
        dialogueBox = transform.Find("Dialogue").gameObject;
        textMesh = dialogueBox.GetComponentInChildren<TextMeshPro>();
        // GetComponent searches only this object, so MovementManager must sit on the same object
        // as this component.
        player = GetComponent<MovementManager>();
    }

    // Update is called once per frame
    void Update()
    {
        dialogueBox.SetActive(isActive);
        textMesh.text = text;
        textMesh.transform.localEulerAngles = new Vector3(0f, player.directionRight ? 0 : 180, 0f); 
    }

    public void SetDialogueBox(string text)
    {
        isActive = true;
        this.text = text;
    }

    public void CloseDialogueBox()
    {
        isActive = false;
        this.text = string.Empty;
    }
}
