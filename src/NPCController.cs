using UnityEngine;

public class NPCController : MonoBehaviour
{
    [SerializeField]
    private GameController gc;
    [SerializeField]
    private string signText;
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
        if (collision.gameObject.CompareTag("Player"))
        {
            // Shows this NPC's text, at signX width, while the player is inside the trigger.
            gc.SetText(signText, signX);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Hides the shared popup on exit, even if another sign set it.
            gc.HideText();
        }
    }
}
