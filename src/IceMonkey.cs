/*
 * Tower that fires its Attack animation trigger every fireRate seconds. PlayIceParticles plays the
 * ice wave and, for the local player, freezes movement for 2 seconds when the player is within 8
 * units and the listed health conditions hold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceMonkey : MonoBehaviour
{
    public GameObject player;
    public float fireRate;

    public ParticleSystem IceWave;


    void Start()
    {
        StartCoroutine(ShootWait());
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// Loops for the tower's lifetime, so the first attack comes one full fireRate after Start.
    /// </summary>
    IEnumerator ShootWait()
    {
        while (true)
        {
            yield return new WaitForSeconds(fireRate);
            ShootIce();
        }
    }
    void ShootIce()
    {
        GetComponent<Animator>().SetTrigger("Attack");
    }
    public void PlayIceParticles()
    {
        IceWave.Play();
        if(SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<Photon.Pun.PhotonView>().IsMine)
        {
            if(PlayerHealth.Health != 7 && PlayerHealth.MOABHealth <= 0 && Vector3.Distance(transform.position, player.transform.position) < 8) // grace period for when balloon is taking damage to prevent player from freeze-spamming
            {
                PlayerMove.isPlayerFrozen = true;
                StartCoroutine(UnFreezePlayer());
            }
        }
    }

    /// <summary>
    /// Each freeze runs its own 2-second timer, and whichever timer ends first clears the shared
    /// flag.
    /// </summary>
    IEnumerator UnFreezePlayer()
    {
        yield return new WaitForSeconds(2f);
        PlayerMove.isPlayerFrozen = false;
    }
}
