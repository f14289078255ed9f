/*
 * Spike strip that, while Player stays in its trigger, deals 1 damage at most once per 0.14
 * seconds. The damage goes to the first non-empty pool in the order fortification, MOAB health,
 * health, and the strip loses one child spike per hit.
 */
using UnityEngine;

public class RoadSpikes : MonoBehaviour
{
    private float damageInterval = 0.14f; // in seconds 
    private int SpikesRemaining = 5;
    private float lastTakenDamage;

    private void OnTriggerStay(Collider collider)
    {
        if (collider.name == "Player")
        {
            // lastTakenDamage starts at 0, so the first contact after 0.14 s of game time hits at
            // once.
            if (Time.time - lastTakenDamage > damageInterval)
            {
                lastTakenDamage = Time.time;
                DealDamageToPlayer();
            }
        }
    }
    private void DealDamageToPlayer()
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<Photon.Pun.PhotonView>().IsMine)
        {
            if(Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3)
            {
                if(PlayerHealth.FortificationHealth > 0)
                {
                    PlayerHealth.FortificationHealth -= 1;
                }
                else if (PlayerHealth.MOABHealth > 0)
                {
                    PlayerHealth.MOABHealth -= 1;
                }
                else
                {
                    PlayerHealth.Health -= 1;
                    GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
                }
            }
            // A spike is used up on every owned hit, even near StartPoint where no damage is
            // dealt.
            DestroyOneRoadSpikeOrSelf();
        }
    }

    private void DestroyOneRoadSpikeOrSelf()
    {
        SpikesRemaining -= 1;
        // With three children, the first two hits each remove a child and the third removes the
        // whole strip.
        if (transform.childCount > 1)
        {
            Destroy(transform.GetChild(0).gameObject);
        }
        else Destroy(gameObject);
    }

    private void MultiplayerDestroyRoadSpikes()
    {

    }
}
