/*
 * Removes this object once the Animator's current layer-0 state has played through once.
 */
using UnityEngine;

public class AnimateDestroy : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
    }

    void Update()
    {
        
    }
}
