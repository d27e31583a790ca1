/*
 * Runs a lizard enemy that patrols, looks for the player and spits at it. Start picks one of two
 * patrol coroutines: the first walks for a set time and then turns, and the second keeps a
 * Rigidbody2D velocity and turns on touching Environment. Each frame, Update checks for the player
 * with a circle for static lizards, or with the mouth's polygon collider otherwise. If the player
 * is found and no cooldown or stun is active, it fires an EnemyProjectileBehaviour from the mouth.
 * A stun from the player's spit halts movement and shooting and suspends some layer collisions for
 * a few seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LucertolaBehaviour : MonoBehaviour
{
    public float backAndForthTimer = 0f;
    public float circleRadius = 180f;
    public bool isStatic = false;
    public GameObject projectile;
    public float speed = 150f;

    private bool isFacingRight = true;
    private Rigidbody2D rb;
    private float stunTimer = 3f;
    private bool isStunned = false;
    private GameObject enemySpit;
    private Transform mouth;
    private PolygonCollider2D coneCast;
    private bool isShooting = false;

    /// <summary>
    /// This also decides whether Environment triggers turn the lizard around: they do so only when
    /// the timer patrol is not in use.
    /// </summary>
    bool IsUsingTimer => backAndForthTimer > 0f && !isStatic;
    private float shootCooldownTimer = 1f;

    private PlayerAnimationHandler handler;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        if (IsUsingTimer)
        {
            StartCoroutine(BackAndForthTimer());
        }
        else
        {
            StartCoroutine(BackAndForthCollision());
        }

        handler = new PlayerAnimationHandler(gameObject);
        
        // A child named Mouth is required. It is both where shots start and, through its
        // PolygonCollider2D, the detection cone for non-static lizards.
        mouth = transform.Find("Mouth");
        coneCast = mouth.GetComponent<PolygonCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // The x scale is set to exactly 1 or -1, so any other x scale from the editor is replaced.
        transform.localScale = new Vector3(isFacingRight ? 1 : -1, transform.localScale.y, transform.localScale.z);

        if(rb.velocity.x == 0)
        {
           Debug.Log("fermo");
            handler.SetIdle();
        }

        else if(rb.velocity.x != 0) {

            if(rb.velocity.y == 0)
            {
                handler.SetMovement();

                Debug.Log("movimento laterale");
            }
        }

        var player = CheckPlayer();
        // The cooldown starts before Shoot, so at most one shot is fired per cooldown. A stunned
        // lizard holds fire.
        if (player != null && !isShooting && !isStunned)
        {
            StartCoroutine(ShootCooldown());
            Shoot(player.position);
        }
    }

    void Shoot(Vector3 position)
    {
        Debug.Log("TI SPAROOO" + position);

        GameObject projObj = Instantiate(projectile);
        EnemyProjectileBehaviour proj = projObj.GetComponent<EnemyProjectileBehaviour>();
        proj.Shoot(mouth.position, position);
    }

    Transform CheckPlayer()
    {
        if (isStatic)
        {
            return CheckPlayerCircle();
        }
        else
        {
            return CheckPlayerRay();
        }
    }

    Transform CheckPlayerCircle()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(mouth.transform.position, circleRadius);

        foreach (Collider2D col in colliders)
        {
            if (col.tag == "Player")
            {
                Debug.Log("ECCOTI CERCHIO");
                return col.transform;
            }
        }

        return null;
    }

    Transform CheckPlayerRay()
    {
        ContactFilter2D contactFilter2D = new ContactFilter2D();
        // The query fills at most ten slots, and unfilled slots stay null, hence the null check
        // below.
        Collider2D[] output = new Collider2D[10];

        coneCast.OverlapCollider(contactFilter2D, output);

        Debug.Log(output);

        foreach (var col in output)
        {
            if (col != null && col.tag == "Player")
            {
                Debug.Log("ECCOTI!");
                return col.transform;
            }
        }

        return null;
    }

    /// <summary>
    /// Each leg walks for backAndForthTimer seconds of unstunned time and then flips the facing. A
    /// stun pauses both the motion and the countdown. Example: with a timer of 2 and speed 150,
    /// each leg covers about 300 units.
    /// </summary>
    IEnumerator BackAndForthTimer()
    {
        yield return null;
        while (true)
        {
            float t = backAndForthTimer;
            var direction = isFacingRight ? Vector3.right : Vector3.left;

            while (t >= 0f)
            {
                if (!isStunned)
                {
                    transform.position += direction * speed * Time.deltaTime;
                    t -= Time.deltaTime;
                }
                yield return null;
            }

            isFacingRight = !isFacingRight;
        }
    }

    /// <summary>
    /// Velocity is reapplied every frame, so a facing flip made by OnTriggerEnter2D takes effect on
    /// the next frame.
    /// </summary>
    IEnumerator BackAndForthCollision()
    {
        yield return null;
        while(true)
        {
            var direction = isFacingRight ? Vector3.right : Vector3.left;

            if (isStunned)
            {
                rb.velocity = Vector2.zero;
            }
            else
            {
                rb.velocity = direction * speed;
            }

            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !isStunned)
        {
            SceneManager.LoadScene("Menu");
        }
        else if (collision.tag == "Environment" && !IsUsingTimer)
        {
            Debug.Log("se lo fa dice cose brutte a papà");
            isFacingRight = !isFacingRight;
        }
    }

    public void Stun()
    {
        isStunned = true;
        StartCoroutine(StunCoroutine());
    }

    /// <summary>
    /// While stunned, collisions between layer 10 and layers 9 and 13 are switched off for every
    /// object on those layers, and they are restored after stunTimer. A second Stun during a stun
    /// starts another countdown, and whichever finishes first clears isStunned.
    /// </summary>
    IEnumerator StunCoroutine()
    {
        Physics2D.IgnoreLayerCollision(9, 10);
        Physics2D.IgnoreLayerCollision(13, 10);

        float t = stunTimer;
        while (t >= 0f)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        isStunned = false;

        Physics2D.IgnoreLayerCollision(9, 10, false);
        Physics2D.IgnoreLayerCollision(13, 10, false);

        yield return null;
    }

    /// <summary>
    /// The layer settings are global, so they are restored here in case the lizard is destroyed
    /// mid-stun.
    /// </summary>
    private void OnDestroy()
    {
        Physics2D.IgnoreLayerCollision(9, 10, false);
        Physics2D.IgnoreLayerCollision(13, 10, false);
    }

    /// <summary>
    /// isShooting is set before the first yield, so it is already true when StartCoroutine returns
    /// and Shoot runs.
    /// </summary>
    IEnumerator ShootCooldown()
    {
        isShooting = true;
        yield return null;
        float t = shootCooldownTimer;
        while(t >= 0f)
        {
            t -= Time.deltaTime;
            yield return null;
        }
        isShooting = false;
        yield return null;
    }
}
