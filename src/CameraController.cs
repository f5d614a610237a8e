using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the starting distance to the player so the camera follows without snapping.
        offset = transform.position - player.transform.position;
    }

    // LateUpdate is called once per frame
    void LateUpdate()
    {
        // The player is destroyed on game over, and the camera then stays put.
        if (player != null)
        {
            transform.position = player.transform.position + offset;
        }
    }
}
