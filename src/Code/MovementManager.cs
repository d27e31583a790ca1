/*
 * Drives the player from the keyboard each frame: A and D walk, Space spits, Q hides in the shell,
 * E places or takes it, and R reloads the scene. Shell state is shared with ShellActions through
 * hasShell, and with PlaceScript and this class's own triggers through canPlace and canTake.
 * Touching the object named OffShell starts a slide around it. Short coroutine cooldowns gate
 * actions and shots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MovementManager : MonoBehaviour
{
    private bool isActing = false;
    private float actingCooldown = 0.5f;
    private bool isSliding = false;
    private bool isHiding = false;

    public bool canPlace;
    public bool canTake;
    private bool isShooting = false;
    /// <summary>
    /// PlaceScript, ShellActions and PlayerDialogueManager read this value, which is set in
    /// Movement.
    /// </summary>
    public bool directionRight = true;
    public bool hasShell = true;
    public bool IsHiding => isHiding;

    private ShellActions shell;
    private Vector2 slidingDirection = Vector2.zero;
    private Rigidbody2D rb;
    private SpriteRenderer sprite;
    private PlayerAnimationHandler handler;
    private PlayerDialogueManager pdm;
    public GameObject spit;
    private Transform mouth;

    /// <summary>
    /// Because this is always true, only A and D change the velocity in Movement.
    /// </summary>
    bool IsSideScrolling => true;
    private float speed = 400f;
    public float slidingSpeed = 1000f;
    private float shootCooldownTimer = 1f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        shell = GetComponent<ShellActions>();
        sprite = GetComponent<SpriteRenderer>();
        handler = new PlayerAnimationHandler(gameObject);
        pdm = GetComponentInChildren<PlayerDialogueManager>();
        mouth = transform.Find("Mouth");
    }

    // Update is called once per frame
    void Update()
    {
        /* Restore scene to when game was loaded */
        if(Input.GetKeyDown(KeyCode.R))
        {
            // The time scale is reset first because the pause menu can leave it at zero, and that
            // value would carry into the reloaded scene.
            Time.timeScale = 1.0f;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if(Input.GetKeyDown(KeyCode.E))
        {
            // Exactly one of the two flags must be set; when both are set, E does nothing.
            if (canPlace && !canTake)
            {
                Place();
            }
            else if (canTake && !canPlace)
            {
                Take();
            }
        }

        

        // During an action cooldown or a slide, movement, shooting and hiding input are skipped.
        // While hiding, only Hide runs, so releasing Q can still end the hide.
        if (!isActing && !isSliding)
        {
            if (!isHiding)
            {
                Movement();
                Shoot();
            }
            
            Hide();
        }
        else if(isSliding)
        {
            // Example: with the player directly above the shell, slidingDirection is (1, 0). That
            // gives (1000, 0) when facing right and (-1000, 0) when facing left.
            rb.velocity = slidingDirection * slidingSpeed;
            rb.velocity *= directionRight ? 1 : -1;
        }

        // The hidden player is made invisible here, and on the next line collisions between layers
        // 8 and 9 are ignored for as long as isHiding stays true.
        sprite.enabled = !isHiding;

        //colliders
        Physics2D.IgnoreLayerCollision(8, 9, isHiding);

        if (rb.velocity.x == 0)
        {
            Debug.Log("fermo");
            handler.SetIdle();
        }

        else if (rb.velocity.x != 0)
        {
            if (rb.velocity.y == 0)
            {
                handler.SetMovement();
                Debug.Log("movimento laterale");
            }
        }
    }

    /// <summary>
    /// hasShell is cleared before shell.Place, so ShellActions.FixedUpdate agrees with the
    /// visibility that Place sets.
    /// </summary>
    private void Place()
    {
        if (!isActing)
        {
            StartCoroutine("ActingCooldown");
            hasShell = false;
            shell.Place();
        }
    }

    private void Take()
    {
        if (!isActing)
        {
            StartCoroutine("ActingCooldown");
            hasShell = true;
            shell.Take();
        }
    }

    private void Shoot()
    {
        if(Input.GetKeyDown(KeyCode.Space) && !isShooting)
        {
            StartCoroutine(ShootCooldown());
            var projObj = Instantiate(spit); 
            ProjectileBehaviour proj = projObj.GetComponent<ProjectileBehaviour>();
            // The direction is a unit vector, and ProjectileBehaviour scales it by its own speed.
            proj.Shoot(mouth.position, directionRight ? Vector2.right : Vector2.left);
        }
    }

    IEnumerator ShootCooldown()
    {
        isShooting = true;
        yield return null;
        float t = shootCooldownTimer;
        while (t >= 0f)
        {
            t -= Time.deltaTime;
            yield return null;
        }
        isShooting = false;
        yield return null;
    }

    /// <summary>
    /// Pressing Q hides only while carrying the shell; releasing Q restores the shell only if a
    /// hide is in progress.
    /// </summary>
    private void Hide()
    {
        if(Input.GetKeyDown(KeyCode.Q) && hasShell)
        {
            isHiding = true;
            hasShell = false;
            shell.Hide();
        } 
        else if(Input.GetKeyUp(KeyCode.Q))
        {
            if(!hasShell && isHiding)
            {
                isHiding = false;
                hasShell = true;
                shell.RemoveHide();
            }
        }
    }

    IEnumerator ActingCooldown()
    {
        float t = actingCooldown;
        isActing = true;

        while(t >= 0f)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        isActing = false;
        yield return null;
    }

    /// <summary>
    /// Velocity is zeroed first, so with no key held the player stops. A takes priority over D when
    /// both are held, and the x scale keeps its size while its sign follows the facing.
    /// </summary>
    private void Movement()
    {
        rb.velocity = Vector2.zero;

        if (Input.GetKey(KeyCode.W) && !IsSideScrolling )
        {
            rb.velocity = Vector2.up * speed;
        }
        else if (Input.GetKey(KeyCode.S) && !IsSideScrolling )
        {
            rb.velocity = Vector2.down * speed;
        }
        else if (Input.GetKey(KeyCode.A))
        {
            directionRight = false;
            rb.velocity = Vector2.left * speed;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            directionRight = true;
            rb.velocity = Vector2.right * speed;
        }

        transform.localScale = new Vector3( directionRight ? Mathf.Abs(transform.localScale.x) : Mathf.Abs(transform.localScale.x) * -1f , transform.localScale.y, transform.localScale.z);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "OffShell")
        {
            if (!isHiding)
            {
                isSliding = true;
            }
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.gameObject.name == "OffShell")
        {
            if (!isHiding && isSliding)
            {
                var vector = transform.position - collision.transform.position;
                // The slide runs along the tangent to the line from the shell's centre to the
                // player, so the player moves around the shell.
                slidingDirection = -Vector2.Perpendicular(vector.normalized);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "OffShell")
        {
            if (!isHiding && isSliding)
            {
                isSliding = false;
                rb.velocity = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Being inside the OffShell trigger enables Take and shows the E prompt.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.name == "OffShell")
        {
            canTake = true;
            pdm.SetDialogueBox("E");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "OffShell")
        {
            canTake = false;
            pdm.CloseDialogueBox();
        }
    }
}
