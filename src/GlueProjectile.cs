/*
 * Glue shot that turns to face its flight direction every frame and removes itself after 10
 * seconds or on a qualifying trigger contact. A hit on the balloon slows the player for 3 seconds,
 * and a corrosive shot also starts 3 seconds of corrosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlueProjectile : MonoBehaviour
{
    public bool isCorrosive;

    void Start()
    {
        StartCoroutine(destroyAfterTime());
    }

    void Update()
    {
        transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody>().velocity, Vector3.up);
    }

    IEnumerator destroyAfterTime()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<Photon.Pun.PhotonView>().IsMine)
        {
            // Dart clones are passed through, and while Player is within 3 units of StartPoint the
            // shot also passes without any effect.
            if (collider.name != "dart(Clone)" && Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3)
            {
                if (collider.name == "balloon")
                {
                    PlayerMove.playerSlowedTimeRemaining = 3f;
                    Destroy(gameObject);
                    if (isCorrosive == true)
                    {
                        PlayerHealth.playerCorrosiveTimeRemaining = 3f;
                    }
                }
                Destroy(gameObject);
            }
        }
        else Destroy(gameObject);
    }
}
