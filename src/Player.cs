/*
 * Drives the player character each physics step. It reads the horizontal axis and the c key, sets
 * Rigidbody2D velocity, flips the sprite by negating scale x, and stops in place when crouching on
 * ground. Triggers handle gem and cherry pickups, enemy hits with knockback and health loss, and
 * death zones, all reported to GameController. A hurtAnim flag blocks movement and jumping until
 * the Animator leaves its Hurt clip, and a complete flag set by LevelComplete stops all input.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    private GameController gc;
    [SerializeField]
    private float speed;
    [SerializeField]
    private Transform pickupDestroyed;


    [SerializeField]
    private AudioSource hurtSound;


    private bool facingRight;
    /// <summary>
    /// Ground contacts set this flag, and only crouching reads it. FeetScript keeps its own
    /// grounding for jumps.
    /// </summary>
    private bool onGround;


    private Rigidbody2D rb;
 
    private Animator anim;

    private AnimatorClipInfo[] animClipInfo;

    private bool hurtAnim;
    private bool complete;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        facingRight = true;
        hurtAnim = false;
        complete = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool GetHurtAnim()
    {
        return hurtAnim;
    }

    public bool GetComplete()
    {
        return complete;
    }

    public void LevelComplete()
    {
        complete = true;
        rb.velocity = new Vector2(0f, 0f);
        anim.SetFloat("speed", 0);
    }


    void FixedUpdate()
    {
        if (!complete)
        {
            float horizontal = Input.GetAxis("Horizontal");
            bool crouch = Input.GetKey("c");
            animClipInfo = anim.GetCurrentAnimatorClipInfo(0);

            // hurtAnim clears only once the current layer-0 clip name no longer contains "Hurt",
            // so control stays locked for the whole hurt animation.
            if (hurtAnim && !animClipInfo[0].clip.ToString().Contains("Hurt")) {
                hurtAnim = false;
            }

            if (!hurtAnim)
            {
                // Crouching zeroes velocity and returns early, skipping Movement and Flip for this
                // step.
                if (crouch && onGround)
                {
                    anim.SetBool("crouch", true);
                    rb.velocity = new Vector2(0, 0);
                    return;
                }
                else
                {
                    anim.SetBool("crouch", false);
                }

                Movement(horizontal);
                Flip(horizontal);


            }
        }
    }

    private void Movement(float horizontal)
    {
        // Horizontal speed is the axis value times speed, so 0.5 * 4 gives 2. Vertical velocity is
        // kept so jumps and falls continue.
        rb.velocity = new Vector2(horizontal * speed, rb.velocity.y);
        anim.SetFloat("speed", Mathf.Abs(horizontal));
    }

    private void Flip(float horizontal)
    {
        // The sprite flips only when input points against the current facing, and zero input
        // leaves it unchanged.
        if (horizontal > 0 && !facingRight || horizontal < 0 && facingRight)
        {
            facingRight = !facingRight;
            Vector2 localScale = transform.localScale;
            localScale.x *= -1;
            transform.localScale = localScale;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        animClipInfo = anim.GetCurrentAnimatorClipInfo(0);
        if (collision.gameObject.CompareTag("Gem"))
        {
            Destroy(collision.gameObject);
            gc.GemCollision();
            Instantiate(pickupDestroyed, collision.transform.position, collision.transform.rotation);
        } else if (collision.gameObject.CompareTag("Cherry"))
        {
            Destroy(collision.gameObject);
            // Cherries also go through GemCollision for the pickup sound. CherryController's
            // OnDestroy then adds health.
            gc.GemCollision();
            Instantiate(pickupDestroyed, collision.transform.position, collision.transform.rotation);
        } else if (collision.gameObject.CompareTag("Enemy") && !hurtAnim && !complete)
        {
            hurtAnim = true;
            hurtSound.Play();
            anim.SetTrigger("hurt");
            // Knockback pushes away from the enemy at 80% of speed, so speed 5 with the enemy on
            // the right gives -4 in x.
            if (transform.position.x < collision.transform.position.x)
            {
                rb.velocity = new Vector2(-0.8f * speed, rb.velocity.y);
            } else
            {
                rb.velocity = new Vector2(0.8f * speed, rb.velocity.y);
            }
            gc.RemoveHealth();
        } else if (collision.gameObject.CompareTag("Death"))
        {
            gc.GameOver();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            anim.SetBool("onGround", true);
            onGround = true;
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            anim.SetBool("onGround", true);
            onGround = true;
        }
    }


    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            anim.SetBool("onGround", false);
            onGround = false;
        }
    }
}
