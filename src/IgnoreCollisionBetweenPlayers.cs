using UnityEngine;

public class IgnoreCollisionBetweenPlayers : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //left monkey = 12, right monkey = 13, Player = 12
        Physics.IgnoreLayerCollision(12, 13);
        Physics.IgnoreLayerCollision(12, 12);
        Physics.IgnoreLayerCollision(13, 13);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
