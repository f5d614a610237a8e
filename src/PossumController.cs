/*
 * Patrolling enemy that moves every frame at a constant speed in its facing direction and turns
 * around by negating scale x. It turns on touching any non-Ground collider, on entering a Flip or
 * Enemy trigger, and when the player enters its trigger on the side it faces.
 */
using UnityEngine;

public class PossumController : MonoBehaviour
{
    [SerializeField]
    private float speed;
    private Rigidbody2D rb;
    private bool facingRight;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Starts facing left, so it first walks toward negative x.
        facingRight = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (facingRight)
        {
            rb.velocity = new Vector2(1 * speed, rb.velocity.y);
        } else
        {
            rb.velocity = new Vector2(-1 * speed, rb.velocity.y);
        }
    }

    private void Flip()
    {
        facingRight = !facingRight;
        Vector2 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.CompareTag("Ground"))
        {
            Flip();
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // While still pressed against a blocker, it flips only if that object lies on the side it
        // faces, so it does not turn back toward it again.
        if (!collision.gameObject.CompareTag("Ground") && (collision.gameObject.transform.position.x > transform.position.x) == facingRight)
        {
            Flip();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Flip") || collision.CompareTag("Enemy"))
        {
            Flip();
        } else if (collision.gameObject.CompareTag("Player") && transform.position.x > collision.transform.position.x && !facingRight)
        {
            Flip();
        } else if (collision.gameObject.CompareTag("Player") && transform.position.x < collision.transform.position.x && facingRight)
        {
            Flip();
        }
    }
}
