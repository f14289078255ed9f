/*
 * Projectile that faces its velocity, expires after 10 seconds, and on contact deals twice
 * RoundController.TowerDamage. Both handlers skip damage for dart clones and while Player is
 * within 3 units of StartPoint. The collision path has no ownership check and lowers Health or
 * MOABHealth directly. The trigger path runs only in singleplayer or for the local owner, and lets
 * FortificationHealth absorb hits first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlasmaBall : MonoBehaviour
{
    private GameObject player;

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

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name != "dart(Clone)")
        {
            if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3)
            {
                if (collision.collider.name == "balloon")
                {
                    player = GameObject.Find("Player");
                    // With TowerDamage at 3, the balloon loses 6 Health and the pop effects play.
                    PlayerHealth.Health = PlayerHealth.Health - (RoundController.TowerDamage * 2);
                    GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
                }
                if (collision.collider.name == "moab" || collision.collider.name == "bfb")
                {
                    PlayerHealth.MOABHealth = PlayerHealth.MOABHealth - (RoundController.TowerDamage * 2);
                }
            }
            // Any non-dart collision removes the ball, even near StartPoint where no damage
            // applies.
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter(Collider collider)
    {
        // For a remote player's view in multiplayer, nothing happens here and the ball stays.
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<Photon.Pun.PhotonView>().IsMine)
        {
            // In this path, a dart trigger still removes the ball through the else branch.
            if (collider.name != "dart(Clone)")
            {
                if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3)
                {
                    if (collider.name == "balloon")
                    {
                        // Fortification takes the whole hit with no spill-over: 4 fortification
                        // hit for 6 ends at -2, with Health unchanged.
                        if (PlayerHealth.FortificationHealth > 0)
                        {
                            PlayerHealth.FortificationHealth = PlayerHealth.FortificationHealth - (RoundController.TowerDamage * 2);
                        }
                        else
                        {
                            player = GameObject.Find("Player");
                            PlayerHealth.Health = PlayerHealth.Health - (RoundController.TowerDamage * 2);
                            GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
                            GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
                        }
                    }
                    // Unlike the collision path, zomg also counts here.
                    if (collider.name == "moab" || collider.name == "bfb" || collider.name == "zomg")
                    {
                        if (PlayerHealth.FortificationHealth > 0)
                        {
                            PlayerHealth.FortificationHealth = PlayerHealth.FortificationHealth - (RoundController.TowerDamage * 2);
                        }
                        else
                        {
                            PlayerHealth.MOABHealth = PlayerHealth.MOABHealth - (RoundController.TowerDamage * 2);
                        }
                    }
                }
                Destroy(gameObject);
            }
            else Destroy(gameObject);
        }
    }
}
