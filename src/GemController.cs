using UnityEngine;

public class GemController : MonoBehaviour
{
[SerializeField]
public GameController gc;


    // Start is called before the first frame update
    void Start()
    {

    }

    void OnDestroy()
    {
        // Adds 50 coins whenever this object is destroyed, not only on pickup.
        gc.AddScore(50);
    }
}
