using UnityEngine;

public class CherryController : MonoBehaviour
{
    [SerializeField]
    public GameController gc;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Grants health whenever this object is destroyed, not only on pickup.
        gc.AddHealth();
        
    }
}
