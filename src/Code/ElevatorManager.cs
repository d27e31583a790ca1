/*
 * Moves a platform straight up while a Player-tagged object touches it, and snaps it back to its
 * start when that contact ends. The collision callbacks set a flag, and Update reads that flag
 * every frame to choose between the two modes.
 */
using UnityEngine;

public class ElevatorManager : MonoBehaviour
{
    private bool isActive = false;

    private Vector3 originalPosition;

    public float speed = 1000f;
    public float maxDistance = 180f;

    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        originalPosition = transform.position;
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isActive)
        {
            transform.position = originalPosition;
            rb.velocity = Vector2.zero;
            return;
        }

        rb.velocity = speed * Vector2.up;

        // This check runs after the upward velocity is set, so the platform halts once it is
        // maxDistance from its start. At the default speed of 1000, 180 units is reached in about
        // 0.18 s.
        if ((transform.position - originalPosition).magnitude >= maxDistance)
        {
            rb.velocity = Vector2.zero;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            isActive = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            isActive = false;
        }
    }
}
