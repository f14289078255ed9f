/*
 * A tower projectile that faces its direction of travel, removes itself after five seconds, and
 * turns hits on the balloon, moab, bfb or zomg objects into changes to the static health values in
 * PlayerHealth. Physical collisions deal three times RoundController.TowerDamage. Trigger hits
 * deal four times as much, spend fortification first, and count only in singleplayer or on the
 * client that owns the Player's PhotonView. Damage applies only once the Player is more than 3
 * units from StartPoint.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrueSunProj : MonoBehaviour
{
    GameObject player;

    void Start()
    {
        StartCoroutine(destroyAfterTime());
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody>().velocity, Vector3.up);
    }

    IEnumerator destroyAfterTime()
    {
        // Scaled time, so the five seconds pause with the game.
        yield return new WaitForSeconds(5f);
        Destroy(this.gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name != "dart(Clone)")
        {
            // Within 3 units of StartPoint, hits do no damage, but the projectile is still
            // destroyed below.
            if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3)
            {
                if (collision.collider.name == "balloon")
                {
                    player = GameObject.Find("Player");
                    // Example: TowerDamage 5 takes 15 from Health.
                    PlayerHealth.Health = PlayerHealth.Health - (RoundController.TowerDamage * 3);
                    GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
                }
                if (collision.collider.name == "moab" || collision.collider.name == "bfb" || collision.collider.name == "zomg")
                {
                    PlayerHealth.MOABHealth = PlayerHealth.MOABHealth - (RoundController.TowerDamage * 3);
                }
            }
            // Any collision except with another dart ends the projectile, whether or not it hit a
            // target.
            Destroy(this.gameObject);
        }
    }
    void OnTriggerEnter(Collider collider)
    {
        // Singleplayer is tested first, so the PhotonView is read only in multiplayer. On other
        // clients the else branch only removes the projectile, so damage is counted once, on the
        // owning client.
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<PhotonView>().IsMine)
        {
            if (collider.name != "dart(Clone)")
            {
                if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3)
                {
                    if (collider.name == "balloon")
                    {
                        // Fortification takes the whole hit with no carry-over. With TowerDamage 5
                        // (20 per hit) and 12 fortification, one hit leaves -8 and Health is
                        // untouched; only the next hit reaches Health.
                        if (PlayerHealth.FortificationHealth > 0)
                        {
                            PlayerHealth.FortificationHealth = PlayerHealth.FortificationHealth - (RoundController.TowerDamage * 4);
                        }
                        else
                        {
                            player = GameObject.Find("Player");
                            PlayerHealth.Health = PlayerHealth.Health - (RoundController.TowerDamage * 4);
                            Debug.Log("Damaged Bloon");
                            GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
                            GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
                            Destroy(this.gameObject);
                        }
                    }

                    if (collider.name == "moab" || collider.name == "bfb" || collider.name == "zomg")
                    {
                        if (PlayerHealth.FortificationHealth > 0)
                        {
                            PlayerHealth.FortificationHealth = PlayerHealth.FortificationHealth - (RoundController.TowerDamage * 4);
                        }
                        else
                        {
                            PlayerHealth.MOABHealth = PlayerHealth.MOABHealth - (RoundController.TowerDamage * 4);
                        }
                        Destroy(this.gameObject);
                    }
                }

                // Also removes the projectile after a balloon hit that only drained fortification,
                // after an obstacle hit, and after any target hit made near StartPoint.
                if (collider.tag == "Obstacle" || collider.name == "moab" || collider.name == "zomg" || collider.name == "bfb" || collider.name == "balloon")
                {
                    Destroy(this.gameObject);
                }
            }
        }
        else
        {
            if (collider.tag == "Obstacle" || collider.name == "moab" || collider.name == "zomg" || collider.name == "bfb" || collider.name == "balloon")
            {
                Destroy(this.gameObject);
            }
        }

    }
}
