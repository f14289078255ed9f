/*
 * Lets the bloon player fire bought abilities with keys 1 to 4. Speed, regen and the pulse each
 * run a three-second coroutine that starts and then stops a particle effect. In multiplayer the
 * effect runs on every client through Photon RPCs; otherwise it runs only here. Fortification sets
 * a shield health value at once. Most flags are static, so all instances share them and other
 * classes can set them, and each instance's Start clears them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class BloonAbilityController: MonoBehaviour
{
    public static float speedBoostMultiplier;
    public static float regenBoostMultiplier;
    public static float fortificationMultiplier;
    public bool isRegenBoostActive;
    public static bool isSpeedBoostActive;
    /// <summary>
    /// This class only ever sets these to true; they are cleared only in Start.
    /// </summary>
    public static bool speedBoostUsedThisRound, regenAmpUsedThisRound, fortificationUsedThisRound, empUsedThisRound;
    /// <summary>
    /// Each key does nothing until its ability's flag is true, and this class only clears them.
    /// </summary>
    public static bool speedBoostPurchased, regenAmpPurchased, fortificationPurchased, empPurchased;
    private PhotonView view;
    private ParticleSystem RegenEffect;
    private ParticleSystem SpeedBoostEffect;
    private ParticleSystem EMPEffect;

    // Start is called before the first frame update
    void Start()
    {
        // If any named object is missing from the scene, GetComponent is called on null and Start
        // throws before the flags below are reset.
        RegenEffect = GameObject.Find("RegenEffect").GetComponent<ParticleSystem>();
        SpeedBoostEffect = GameObject.Find("SpeedBoostEffect").GetComponent<ParticleSystem>();
        EMPEffect = GameObject.Find("EMPParticles").GetComponent<ParticleSystem>();

        // The speed and regen effects are stopped here so they only show while a boost runs. The
        // pulse effect is left as it was found.
        RegenEffect.Stop();
        SpeedBoostEffect.Stop();

        speedBoostMultiplier = 0f;
        regenBoostMultiplier = 2f;
        fortificationMultiplier = 0.2f;

        speedBoostUsedThisRound = false;
        regenAmpUsedThisRound = false;
        fortificationUsedThisRound = false;
        empUsedThisRound = false;
        speedBoostPurchased = false;
        regenAmpPurchased = false;
        fortificationPurchased = false;
        empPurchased = false;
        isRegenBoostActive = false;
        isSpeedBoostActive = false;
        view = GetComponent<PhotonView>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the bloon can activate their abilities
        if (MultiplayerController.currentPlayerType == "bloon")
        {
            // Speed Boost
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // A timed boost fires only if it is bought, not yet used this round and not
                // already running.
                if (speedBoostUsedThisRound == false && speedBoostPurchased == true && isSpeedBoostActive == false)
                {
                    // StartCoroutine with a string needs the name to match the method exactly.
                    StartCoroutine("ActivateSpeedBoost");
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                if (regenAmpUsedThisRound == false && regenAmpPurchased == true && isRegenBoostActive == false)
                {
                    StartCoroutine("ActivateRegenBoost");
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                if (fortificationUsedThisRound == false && fortificationPurchased == true)
                {
                    // Fortification has no duration or particle effect, so it is a plain call
                    // instead of a coroutine.
                    ActivateFortification();
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                if (empUsedThisRound == false && empPurchased == true)
                {
                    StartCoroutine("ActivateEMP");
                }
            }
        }
    }

    IEnumerator ActivateSpeedBoost()
    {
        // Both flags are set before the first yield, so a second press on the next frame is
        // already blocked.
        isSpeedBoostActive = true;
        speedBoostUsedThisRound = true;

        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            // RpcTarget.All runs StartSpeedEffect on every client, this one included, so the local
            // effect starts too.
            view.RPC("StartSpeedEffect", RpcTarget.All);
        }
        else
        {
            SpeedBoostEffect.Play();
        }

        // WaitForSeconds uses scaled time, so a lower Time.timeScale makes the boost last longer
        // in real seconds.
        yield return new WaitForSeconds(3);
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            view.RPC("StopSpeedEffect", RpcTarget.All);
        }
        else
        {
            SpeedBoostEffect.Stop();
        }
        // The flag clears only after the effect has stopped, so the key stays blocked for the
        // whole three seconds.
        isSpeedBoostActive = false;
    }

    IEnumerator ActivateRegenBoost()
    {
        isRegenBoostActive = true;
        regenAmpUsedThisRound = true;

        //Start the particle system
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            view.RPC("StartRegenEffect", RpcTarget.All);
        }
        else
        {
            RegenEffect.Play();
        }

        yield return new WaitForSeconds(3);

        //Stop the particle system
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            view.RPC("StopRegenEffect", RpcTarget.All);
        }
        else
        {
            RegenEffect.Stop();
        }
        isRegenBoostActive = false;
    }

    void ActivateFortification()
    {   
        fortificationUsedThisRound = true;
        // While the MOAB is alive, the shield is sized from its max health; otherwise it uses the
        // player's. Example: 0.2 × 450 gives 90, and 0.2 × 33 = 6.6 rounds to 7.
        if (PlayerHealth.MOABHealth > 0)
        {
            PlayerHealth.FortificationHealth = Mathf.RoundToInt(fortificationMultiplier * PlayerHealth.MOABMaxHealth);
        }
        else
        {
            PlayerHealth.FortificationHealth = Mathf.RoundToInt(fortificationMultiplier * PlayerHealth.PlayerMaxHealth);
        }
    }

    /// <summary>
    /// Plays the pulse effect for three seconds, locally or on all clients through the same RPC
    /// pattern as the boosts, and switches the towers off through their EMPlisteners meanwhile.
    /// </summary>
    IEnumerator ActivateEMP()
    {
        empUsedThisRound = true;
        FindTowersToEMP(true);
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            view.RPC("StartEMPEffect", RpcTarget.All);
        }
        else
        {
            EMPEffect.Play();
        }

        yield return new WaitForSeconds(3);
        FindTowersToEMP(false);
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            view.RPC("StopEMPEffect", RpcTarget.All);
        }
        else
        {
            EMPEffect.Stop();
        }
    }

    private void FindTowersToEMP(bool isEMPd)
    {
        foreach (EMPlistener listener in FindObjectsOfType<EMPlistener>())
        {
            listener.EMPOnTrigger = isEMPd;
            listener.EMPOffTrigger = !isEMPd;
        }
    }

    /// <summary>
    /// These run on each client's copy of this object and use the effects that copy found in its
    /// own Start.
    /// </summary>
    [PunRPC]
    private void StartSpeedEffect()
    {
        SpeedBoostEffect.Play();
    }
    [PunRPC]
    private void StopSpeedEffect()
    {
        SpeedBoostEffect.Stop();
    }
    [PunRPC]
    private void StartRegenEffect()
    {
        RegenEffect.Play();
    }
    [PunRPC]
    private void StopRegenEffect()
    {
        RegenEffect.Stop();
    }
    [PunRPC]
    private void StartEMPEffect()
    {
        EMPEffect.Play();
    }
    [PunRPC]
    private void StopEMPEffect()
    {
        EMPEffect.Stop();
    }
}
