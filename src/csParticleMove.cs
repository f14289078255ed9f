/*
 * Moves the object toward its local back by speed units every frame.
 */
using UnityEngine;

public class csParticleMove : MonoBehaviour {

    void Update () {
        transform.Translate(Vector3.back * speed);
	}

    public float speed = 0.1f;  // Distance moved per frame

}
