/*
 * Removes this object when Z, X or C is pressed, the same keys that spawn showcase effects.
 */
using UnityEngine;

// Destroy effect when pressing Z, X or C.
public class csDestroyEffect : MonoBehaviour {

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Z) ||  Input.GetKeyDown(KeyCode.C))
        {
            Destroy(gameObject);
        }
    }

}
