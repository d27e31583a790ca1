/*
 * Flies an enemy projectile in a straight line toward a target point. It is removed after a timed
 * delay or when it hits certain objects. Shoot sets the position and velocity and starts the
 * despawn countdown. Update pushes that velocity into the Rigidbody2D each frame and flips the
 * sprite to match. Touching a Player who is not hiding reloads the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyProjectileBehaviour : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector2 velocity = Vector2.zero;
    private float speed = 800f;
    private SpriteRenderer spriteRenderer;

    private float despawnTime = 3f;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        rb.velocity = velocity;

        // A zero or leftward x velocity flips the sprite, so a purely vertical shot is drawn
        // flipped.
        if (velocity.x > 0)
        {
            spriteRenderer.flipX = false;
        }
        else
        {
            spriteRenderer.flipX = true;
        }
    }

    IEnumerator Despawn()
    {
        float t = despawnTime;

        while (t > 0f)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        Destroy(this.gameObject);
        yield return null;
    }

    public void Shoot(Vector3 origin, Vector3 target)
    {
        transform.position = origin;
        // Normalizing makes the speed independent of distance: a target 3 units to the right gives
        // (1, 0) * 800.
        velocity = (target - origin).normalized * speed;
        StartCoroutine(Despawn());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !collision.GetComponent<MovementManager>().IsHiding)
        {
            SceneManager.LoadScene("Menu");
        }

        if (collision.tag == "OnShell" || collision.tag == "Environment")
        {
            Destroy(gameObject);
        }
        else if (collision.tag == "Shell" && !collision.isTrigger)
        {
            Destroy(gameObject);
        }
    }
}
