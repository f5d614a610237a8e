/*
 * Stomp hitbox that, when it touches an EnemyHead collider lower than its parent, plays a pop
 * sound, destroys that head's parent and spawns a kill effect there. It then bounces upward
 * through the parent's FeetScript.Jump.
 */
using UnityEngine;

public class AttackScript : MonoBehaviour
{
    [SerializeField]
    private Transform enemyKilled;
    [SerializeField]
    private AudioSource popSound;


    void Start()
    {
      
    }

    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Because of the height check, only heads below the parent's position count, so side
        // contacts are ignored.
        if (other.gameObject.CompareTag("EnemyHead") && (other.transform.position.y < transform.parent.position.y))
        {
            popSound.Play();
            Destroy(other.transform.parent.gameObject);
            Instantiate(enemyKilled, other.transform.position, other.transform.rotation);
            GetComponentInParent<FeetScript>().Jump();
        }
    }
}
