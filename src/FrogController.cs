using UnityEngine;

public class FrogController : MonoBehaviour
{
    [SerializeField]
    private float jumpHeight;

    private Animator anim;
    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        // Jumps at once, then every 3 seconds.
        InvokeRepeating("Jump", 0, 3);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Jump()
    {
        anim.SetTrigger("jump");
        // Only the vertical speed is set, and horizontal drift is kept.
        rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
    }

}
