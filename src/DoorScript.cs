/*
 * Trigger that completes the level when the player enters with at least scoreReq coins. Otherwise
 * it shows a popup naming the coins needed, and hides it when the player leaves.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    [SerializeField]
    private GameController gc;
    [SerializeField]
    private int scoreReq;
    [SerializeField]
    private float signX;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player") && gc.GetScore() >= scoreReq)
        {
            gc.LevelComplete();
        }
        else if (collision.gameObject.CompareTag("Player"))
        {
            // signX becomes the popup width. For example, a scoreReq of 200 shows "You need 200
            // coins!".
            gc.SetText("You need " + scoreReq + " coins!", signX);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            gc.HideText();
        }
    }
}
