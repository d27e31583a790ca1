/*
 * Moves the player's spit in a fixed direction and stuns a lizard it hits. It is removed on
 * hitting an Enemy or Environment, or after three seconds. Shoot, called right after
 * instantiation, sets the position and velocity and starts the despawn countdown. Update reapplies
 * the velocity to the Rigidbody2D each frame and flips the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ProjectileBehaviour : MonoBehaviour
{
    private Rigidbody2D rb;
    private float speed = 800f;
    private Vector2 velocity = Vector2.zero;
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

    public void Shoot(Vector2 origin, Vector2 direction)
    {
        transform.position = origin;
        // The direction is not normalized here, so its length scales the speed; a unit vector
        // gives 800 units per second.
        velocity = direction * speed;
        StartCoroutine(Despawn());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        /* Se la spit colpisce un enemy... */
        if (collision.tag == "Enemy")
        {
            Transform enemy = collision.transform;
            // An Enemy-tagged child named Feet is mapped to its parent, which is expected to hold
            // LucertolaBehaviour.
            if (enemy.name == "Feet")
            {
                enemy = enemy.parent;
            }
            enemy.GetComponent<LucertolaBehaviour>().Stun();
            Destroy(this.gameObject);
        }

        if (collision.tag == "Environment")
        {
            Destroy(this.gameObject);
        }
    }
}
