/*
 * Handles jumping for an object placed under a Rigidbody2D and Animator. On space it jumps, but
 * only while grounded, not hurt and before level completion, checked through the parent Player.
 * Ground collisions keep onGround and the Animator's onGround flag in step. AttackScript also
 * calls Jump for stomp bounces, which skips the grounded check.
 */
using UnityEngine;

public class FeetScript : MonoBehaviour
{
    [SerializeField]
    private int jumpHeight;

    [SerializeField]
    private AudioSource jumpSound;

    private Rigidbody2D rb;

    private Animator anim;

    /// <summary>
    /// Jump and leaving Ground clear this, and Ground contact sets it, so a second jump in the air
    /// is blocked.
    /// </summary>
    private bool onGround;

    // Start is called before the first frame update
    void Start()
    {

        rb = GetComponentInParent<Rigidbody2D>();
        anim = GetComponentInParent<Animator>();
        onGround = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GetComponentInParent<Player>().GetComplete() && Input.GetKeyDown("space") && onGround && !GetComponentInParent<Player>().GetHurtAnim())
        {
            jumpSound.Play();
            Jump();
        }
    }

    public void Jump()
    {

        anim.SetBool("onGround", false);
        // Keeps horizontal speed, and jumpHeight is applied as an upward velocity, not a distance.
        rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
        onGround = false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            anim.SetBool("onGround", true);
            onGround = true;
        }
    }

    /// <summary>
    /// Re-asserting on every contact step restores grounding when leaving one ground collider
    /// clears it while another is still touched.
    /// </summary>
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
