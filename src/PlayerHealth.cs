/*
 * Tracks the local player's bloon health, corrosive damage, regeneration, deaths and lives, and
 * turns that state into the bloon's visuals. On the owning client (or in singleplayer), Update
 * applies corrosive ticks to fortification before health and regrows health on a timer. It then
 * runs CheckDeath and, in multiplayer, sends RPCs when values differ from the snapshot LateUpdate
 * took at the end of the previous frame. Most state is static, so every PlayerHealth on a client
 * shares one health value that PlayerMove and BloonAbilityController also read.
 * SetHealthAppearance runs every frame on every instance and picks materials, MOAB/BFB/ZOMG models
 * and fortification models from those shared values.
 */
using System.Collections;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using ExitGames.Client.Photon;

public class PlayerHealth : MonoBehaviour
{
    /// <summary>
    /// Static, so a client holds one value for all instances, and any received
    /// BroadcastHealthChange overwrites it whichever player's view sent it.
    /// </summary>
    public static int Health;
    /// <summary>
    /// Health is reset to this in Awake and on every death; SetHealthAppearance draws a value of 2
    /// with the blue material.
    /// </summary>
    public static int PlayerMaxHealth = 2;
    /// <summary>
    /// Health points regrown per second; 0 turns regrowth off, and any positive value also makes
    /// SetHealthAppearance show the heart bloon model and heart overlays instead of the normal
    /// bloon.
    /// </summary>
    public static float RegrowRatePerSec = 0f;
    /// <summary>
    /// Awake replaces this initial 5 with 999999, and Update ends the game as a loss only once it
    /// drops below zero.
    /// </summary>
    public static int PlayerLives = 5;
    /// <summary>
    /// At most one of these five fortification models is active at a time, chosen in
    /// SetHealthAppearance while FortificationHealth is above zero.
    /// </summary>
    public GameObject MOABFortification;
    public GameObject BFBFortification;
    public GameObject ZOMGFortification;
    public GameObject HeartBloonFortification;
    public GameObject NormalBloonFortification;

    /// <summary>
    /// Update compares with a strict greater-than and only checks once per frame, so real ticks
    /// land slightly more than half a second apart.
    /// </summary>
    private float playerCorrosiveDamageInterval = 0.5f; // Applies damage every 0.5 seconds
    /// <summary>
    /// Seconds of corrosion left, counted down by Update and cleared by CheckDeath; 2 seconds gives
    /// roughly four ticks of one damage each.
    /// </summary>
    public static float playerCorrosiveTimeRemaining;
    /// <summary>
    /// Time.time of the last corrosive tick; because it starts at 0, the first tick of a new
    /// corrosion lands on the first frame if the last tick is over half a second old.
    /// </summary>
    private float lastCorrosiveDamageTime = 0f;
    //Below stuff is for multiplayer
    private ExitGames.Client.Photon.Hashtable playerHealthProperties = new ExitGames.Client.Photon.Hashtable();
    /// <summary>
    /// Set on the owning client by CheckIsPlayerGlued and on other clients by BroadcastGlueChange;
    /// ApplyGlueOverlay reads it.
    /// </summary>
    private bool isPlayerGlued = false;
    /// <summary>
    /// Static, so the regrow timer state is shared across instances; it is set when a regrow wait
    /// starts and cleared after each point is regrown.
    /// </summary>
    public static bool regrowTimerStarted = false;
    /// <summary>
    /// 0 or less means a plain bloon; 1 to 100 shows the MOAB, 101 to 225 the BFB and above 225 the
    /// ZOMG, both for the model and the fortification.
    /// </summary>
    public static int MOABHealth = 0;
    /// <summary>
    /// Not assigned in this class; Awake and CheckDeath copy it into MOABHealth, so it must be set
    /// before those run to start or respawn as a MOAB-class bloon.
    /// </summary>
    public static int MOABMaxHealth;
    // Variables to track the last frame's health
    private int HealthLastFrame;
    /// <summary>
    /// These snapshots are written in LateUpdate and compared in the next Update, so any change
    /// made during a frame triggers at most one broadcast.
    /// </summary>
    private int MOABHealthLastFrame;
    private float regrowRateLastFrame;
    private int fortificationHealthLastFrame;
    public bool isPlayerGluedLastFrame = false;
    /// <summary>
    /// Corrosive ticks drain this before Health, and any value above zero shows a fortification
    /// model.
    /// </summary>
    public static int FortificationHealth;
    public static bool isFortificationActive;


    /// <summary>
    /// GameObject.Find only returns active objects, so the overlays and BalloonPop must be active
    /// in the scene when Awake runs or these fields stay null.
    /// </summary>
    private void Awake()
    {
        GlueOverlay = GameObject.Find("glueBloonOverlay");
        HeartGlueOverlay = GameObject.Find("glueHeartBloonOverlay");
        PlayerLives = 999999;
        RegrowRatePerSec = 0f;
        Health = PlayerMaxHealth;
        // Replaces whatever balloonPop was set to in the Inspector.
        balloonPop = GameObject.Find("BalloonPop");
        MOABHealth = MOABMaxHealth;
    }

    void Update()
    {
        // In multiplayer the body runs only where the object named Player has a PhotonView owned
        // by this client, so one client drives damage, regrowth and death while others only
        // receive RPCs.
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<PhotonView>().IsMine)
        {
            CheckIsPlayerGlued();

            // With Awake setting 999999 lives, this needs over a million deaths to trigger;
            // BroadcastDeath can also lower the count from another client.
            if (PlayerLives < 0)
            {
                RoundController.reasonForEnd = "loss";
                RoundController.GameFinished = true;
            }

            // Corrosion counts down by frame time and deals one damage per tick; once the timer
            // passes zero no more ticks are applied.
            if (PlayerHealth.playerCorrosiveTimeRemaining > 0)
            {
                PlayerHealth.playerCorrosiveTimeRemaining -= Time.deltaTime;

                // Check if enough time has passed to apply damage again
                if (Time.time - lastCorrosiveDamageTime > playerCorrosiveDamageInterval)
                {
                    lastCorrosiveDamageTime = Time.time;

                    // Apply damage
                    if (FortificationHealth > 0)
                    {
                        // Fortification soaks each tick whole, so 3 fortification absorbs the
                        // first three ticks before Health is touched.
                        FortificationHealth -= 1;
                    }
                    else
                    {
                        // Health may reach 0 here; CheckDeath later in this same Update respawns
                        // the player before the value is broadcast or drawn.
                        PlayerHealth.Health -= 1;
                        GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
                        GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
                    }

                }
            }
            // Start the regeneration timer if regeneration is enabled.
            if (RegrowRatePerSec > 0.0f)
            {
                // Working copy so the boost changes only this frame's rate and never the stored
                // RegrowRatePerSec.
                float effectiveRegrowRate = RegrowRatePerSec;

                // Check if a speed boost is active and adjust the effective regrow rate accordingly
                if (GetComponent<BloonAbilityController>().isRegenBoostActive)
                {
                    // For example a rate of 0.5 with a multiplier of 2 gives 1 point per second,
                    // shortening the wait from 2 seconds to 1.
                    effectiveRegrowRate *= BloonAbilityController.regenBoostMultiplier;
                }

                // Regrowth never pushes Health past PlayerMaxHealth, since it only adds while
                // Health is below the cap and by one point at a time.
                if (PlayerHealth.Health < PlayerMaxHealth)
                {
                    //Start timer if it hasn't been started
                    if (!regrowTimerStarted)
                    {
                        // The wait is measured from the first frame Health is below the cap, not
                        // from when damage was taken.
                        lastRegrown = Time.time;
                        regrowTimerStarted = true;
                    }
                    
                    //Check elapsed time exceed 
                    if (Time.time - lastRegrown > 1.0f / effectiveRegrowRate)
                    {
                        // Fires once more than 1/rate seconds have passed; at 0.5 per second that
                        // is just over 2 seconds per point.
                        PlayerHealth.Health += 1;
                        lastRegrown = Time.time;
                        // Cleared so the next frame restarts the wait from now if Health is still
                        // below the cap.
                        regrowTimerStarted = false;
                    }
                }
            }

            // Runs before the change check so a respawn's reset Health and MOABHealth are what
            // gets broadcast.
            CheckDeath();
            if (HealthLastFrame != Health || MOABHealthLastFrame != MOABHealth || regrowRateLastFrame != RegrowRatePerSec || fortificationHealthLastFrame != FortificationHealth)
            {
                if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer"){ 
                    // RpcTarget.All includes this client, so BroadcastHealthChange also runs
                    // locally with the values it already holds.
                    GetComponent<PhotonView>().RPC("BroadcastHealthChange", RpcTarget.All, Health, MOABHealth, RegrowRatePerSec, FortificationHealth);
                }
            }

            if (isPlayerGluedLastFrame != isPlayerGlued)
            {
                if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer"){ 
                    // Sent only on frames where the glue state flipped, using the snapshot
                    // LateUpdate took.
                    GetComponent<PhotonView>().RPC("BroadcastGlueChange", RpcTarget.All, isPlayerGlued);
                }
            }


        }
        // Outside the ownership check, so every client redraws from its static values each frame,
        // whether they came from local play or from RPCs.
        SetHealthAppearance();
    }

    // LateUpdate is called after all Update functions are called
    void LateUpdate()
    {
        // Update the last frame's health at the end of the frame
        HealthLastFrame = PlayerHealth.Health;
        // LateUpdate runs after every Update, so changes made by other components during the frame
        // are also caught as differences in the next Update.
        MOABHealthLastFrame = PlayerHealth.MOABHealth;
        regrowRateLastFrame = PlayerHealth.RegrowRatePerSec;
        fortificationHealthLastFrame = FortificationHealth;
        isPlayerGluedLastFrame = isPlayerGlued;
    }

    [PunRPC]
    void BroadcastHealthChange(int newHealth, int newMOABHealth, float newRegrowRate, int fortifiedHealth)
    {
        // Compared before the assignment below; moving the assignment first would stop the pop
        // effect from ever playing.
        if (newHealth < Health)
        {
            balloonPop.GetComponent<ParticleSystem>().Play();
        }
        PlayerHealth.Health = newHealth;
        PlayerHealth.MOABHealth = newMOABHealth;
        PlayerHealth.RegrowRatePerSec = newRegrowRate;
        FortificationHealth = fortifiedHealth;
    }

    [PunRPC]
    void BroadcastGlueChange(bool newIsPlayerGlued)
    {
        isPlayerGlued = newIsPlayerGlued;
    }

    [PunRPC]
    void BroadcastDeath(int livesLeft)
    {
        // Runs on every client, including the one that died; that client also got 200 per round in
        // CheckDeath, so in round 3 it gains 600 plus 150 here.
        UpgradeShop.dollars += MultiplayerRoundController.MultiplayerRoundCounter * 50;
        MultiplayerRoundController.bloonTimeRemaining = MultiplayerRoundController.bloonTimePerRound;
        // Keeps every client's life count in step with the value the dying client sent.
        PlayerLives = livesLeft;
    }

    public GameObject bloon; // Assign your bloon GameObject here in the Inspector
    public GameObject heartBloon; // Assign your heartBloon GameObject here in the Inspector
    /// <summary>
    /// Awake replaces this with the scene object named BalloonPop.
    /// </summary>
    public GameObject balloonPop; // Assign your balloonPop GameObject here in the Inspector
    public GameObject moab;
    public GameObject bfb;
    public GameObject zomg;
    /// <summary>
    /// The numbered MOAB, BFB and ZOMG materials run from Dmg1 near full health to Dmg4 near empty,
    /// with the unnumbered material used for the top band.
    /// </summary>
    public Material moabDmg1mat;
    public Material moabDmg2mat;
    public Material moabDmg3mat;
    public Material moabDmg4mat;
    public Material moabmat; // Default material
    public Material bfbDmg1mat;
    public Material bfbDmg2mat;
    public Material bfbDmg3mat;
    public Material bfbDmg4mat;
    public Material bfbmat; // Default material
    public Material zomgDmg1mat;
    public Material zomgDmg2mat;
    public Material zomgDmg3mat;
    public Material zomgDmg4mat;
    public Material zomgmat; // Default material
    /// <summary>
    /// Layer materials for SetHealthAppearance: one Health point per colour up to rainbow at 8,
    /// then ceramic stages in bands of five.
    /// </summary>
    public Material RedBloonMat;
    public Material BlueBloonMat;
    public Material GreenBloonMat;
    public Material YellowBloonMat;
    public Material PinkBloonMat;
    public Material BlackBloonMat;
    public Material WhiteBloonMat;
    public Material ZebraBloonMat;
    public Material RainbowBloonMat;
    public Material CeramicBloonMat;
    public Material CeramicBroken1Mat;
    public Material CeramicBroken2Mat;
    public Material CeramicBroken3Mat;
    /// <summary>
    /// Time.time when the current regrow wait started or the last point was regrown.
    /// </summary>
    public float lastRegrown;

    /// <summary>
    /// Runs in three stages: bloon colour from Health, big-bloon model from MOABHealth and then
    /// bloon visibility, and finally fortification model from FortificationHealth.
    /// </summary>
    void SetHealthAppearance()
    {
        ApplyGlueOverlay();
        // The body shows the colour for the current Health while the pop particles use the colour
        // one layer up, the layer just lost; for example Health 3 draws green with yellow pops.
        switch (PlayerHealth.Health)
        {
            // Health below 1 is drawn red like 1; on the owning client CheckDeath has usually
            // reset it before this runs.
            case var expr when expr < 1:
                bloon.GetComponent<MeshRenderer>().material = RedBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = RedBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = RedBloonMat;
                break;
            case 1:
                bloon.GetComponent<MeshRenderer>().material = RedBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = RedBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = BlueBloonMat;
                break;
            case 2:
                bloon.GetComponent<MeshRenderer>().material = BlueBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = BlueBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = GreenBloonMat;
                break;
            case 3:
                bloon.GetComponent<MeshRenderer>().material = GreenBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = GreenBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = YellowBloonMat;
                break;
            case 4:
                bloon.GetComponent<MeshRenderer>().material = YellowBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = YellowBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = PinkBloonMat;
                break;
            case 5:
                bloon.GetComponent<MeshRenderer>().material = PinkBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = PinkBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = BlackBloonMat;
                break;
            case 6:
                bloon.GetComponent<MeshRenderer>().material = BlackBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = BlackBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = ZebraBloonMat;
                break;
            case 7:
                bloon.GetComponent<MeshRenderer>().material = ZebraBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = ZebraBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = RainbowBloonMat;
                break;
            case 8:
                bloon.GetComponent<MeshRenderer>().material = RainbowBloonMat;
                heartBloon.GetComponent<MeshRenderer>().material = RainbowBloonMat;
                balloonPop.GetComponent<ParticleSystemRenderer>().material = CeramicBroken3Mat;
                break;
            default:
                // Ceramic uses five-point bands: 9 to 13 broken3, 14 to 18 broken2, 19 to 23
                // broken1, 24 and up intact; Health 16 draws CeramicBroken2Mat.
                if (PlayerHealth.Health >= 9 && PlayerHealth.Health <= 13)
                {
                    bloon.GetComponent<MeshRenderer>().material = CeramicBroken3Mat;
                    heartBloon.GetComponent<MeshRenderer>().material = CeramicBroken3Mat;
                    balloonPop.GetComponent<ParticleSystemRenderer>().material = CeramicBroken3Mat;
                }else if (PlayerHealth.Health >= 14 && PlayerHealth.Health <= 18)
                {
                    bloon.GetComponent<MeshRenderer>().material = CeramicBroken2Mat;
                    heartBloon.GetComponent<MeshRenderer>().material = CeramicBroken2Mat;
                    balloonPop.GetComponent<ParticleSystemRenderer>().material = CeramicBroken2Mat;
                }else if (PlayerHealth.Health >= 19 && PlayerHealth.Health <= 23)
                {
                    bloon.GetComponent<MeshRenderer>().material = CeramicBroken1Mat;
                    heartBloon.GetComponent<MeshRenderer>().material = CeramicBroken1Mat;
                    balloonPop.GetComponent<ParticleSystemRenderer>().material = CeramicBroken1Mat;
                }else if (PlayerHealth.Health >= 24)
                {
                    bloon.GetComponent<MeshRenderer>().material = CeramicBloonMat;
                    heartBloon.GetComponent<MeshRenderer>().material = CeramicBloonMat;
                    balloonPop.GetComponent<ParticleSystemRenderer>().material = CeramicBloonMat;
                }
                break;
        }
        //MOAB/BFB/ZOMG DAMAGE AND HIDE BLOON
        switch (MOABHealth)
        {
            // Hides all three big models; the bloon renderer and collider disabled here are turned
            // back on below when MOABHealth is 0 or less.
            case var expr when expr < 1:
                zomg.SetActive(false);
                moab.SetActive(false);
                bfb.SetActive(false);
                bloon.GetComponent<MeshRenderer>().enabled = false;
                heartBloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            // MOAB bands are 20 wide, going from moabDmg4mat at 1 to 19 up to moabmat at 80 to
            // 100; MOABHealth 45 draws moabDmg2mat.
            case var expr when (expr >= 1 && expr <= 19):
                zomg.SetActive(false);
                moab.SetActive(true);
                bfb.SetActive(false);
                moab.GetComponent<MeshRenderer>().material = moabDmg4mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 20 && expr <= 39):
                zomg.SetActive(false);
                moab.SetActive(true);
                bfb.SetActive(false);
                moab.GetComponent<MeshRenderer>().material = moabDmg3mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 40 && expr <= 59):
                zomg.SetActive(false);
                moab.SetActive(true);
                bfb.SetActive(false);
                moab.GetComponent<MeshRenderer>().material = moabDmg2mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 60 && expr <= 79):
                zomg.SetActive(false);
                moab.SetActive(true);
                bfb.SetActive(false);
                moab.GetComponent<MeshRenderer>().material = moabDmg1mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 80 && expr <= 100):
                zomg.SetActive(false);
                moab.SetActive(true);
                bfb.SetActive(false);
                moab.GetComponent<MeshRenderer>().material = moabmat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            // BFB bands are 25 wide across 101 to 225; MOABHealth 130 draws bfbDmg3mat.
            case var expr when (expr >= 101 && expr <= 125):
                zomg.SetActive(false);
                moab.SetActive(false);
                bfb.SetActive(true);
                bfb.GetComponent<MeshRenderer>().material = bfbDmg4mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 126 && expr <= 150):
                zomg.SetActive(false);
                moab.SetActive(false);
                bfb.SetActive(true);
                bfb.GetComponent<MeshRenderer>().material = bfbDmg3mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 151 && expr <= 175):
                zomg.SetActive(false);
                moab.SetActive(false);
                bfb.SetActive(true);
                bfb.GetComponent<MeshRenderer>().material = bfbDmg2mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 176 && expr <= 200):
                zomg.SetActive(false);
                moab.SetActive(false);
                bfb.SetActive(true);
                bfb.GetComponent<MeshRenderer>().material = bfbDmg1mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 201 && expr <= 225):
                zomg.SetActive(false);
                moab.SetActive(false);
                bfb.SetActive(true);
                bfb.GetComponent<MeshRenderer>().material = bfbmat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            // ZOMG bands are 50 wide across 226 to 475; MOABHealth 300 draws zomgDmg3mat.
            case var expr when (expr >= 226 && expr <= 275):
                zomg.SetActive(true);
                moab.SetActive(false);
                bfb.SetActive(false);
                zomg.GetComponent<MeshRenderer>().material = zomgDmg4mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 276 && expr <= 325):
                zomg.SetActive(true);
                moab.SetActive(false);
                bfb.SetActive(false);
                zomg.GetComponent<MeshRenderer>().material = zomgDmg3mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 326 && expr <= 375):
                zomg.SetActive(true);
                moab.SetActive(false);
                bfb.SetActive(false);
                zomg.GetComponent<MeshRenderer>().material = zomgDmg2mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 376 && expr <= 425):
                zomg.SetActive(true);
                moab.SetActive(false);
                bfb.SetActive(false);
                zomg.GetComponent<MeshRenderer>().material = zomgDmg1mat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            case var expr when (expr >= 426 && expr <= 475):
                zomg.SetActive(true);
                moab.SetActive(false);
                bfb.SetActive(false);
                zomg.GetComponent<MeshRenderer>().material = zomgmat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;
            // Anything above 475 keeps the full-health ZOMG look.
            case var expr when expr > 475:
                moab.SetActive(false);
                bfb.SetActive(false);
                zomg.SetActive(true);
                zomg.GetComponent<MeshRenderer>().material = zomgmat;
                bloon.GetComponent<MeshRenderer>().enabled = false;
                bloon.GetComponent<CapsuleCollider>().enabled = false;
                break;

            default:

                break;
        }

        //Re-hide the bloon when MOAB is renderer
        if (MOABHealth > 0)
        {
            // Applied again after the switch so the heart bloon is hidden too, which most
            // MOAB-band cases above leave untouched.
            bloon.GetComponent<MeshRenderer>().enabled = false;
            heartBloon.GetComponent<MeshRenderer>().enabled = false;
            bloon.GetComponent<CapsuleCollider>().enabled = false;
        }
        else
        {
            // Restores the collider and renderers the switch disabled, before choosing which of
            // the two bloon models stays visible.
            bloon.GetComponent<MeshRenderer>().enabled = true;
            heartBloon.GetComponent<MeshRenderer>().enabled = true;
            bloon.GetComponent<CapsuleCollider>().enabled = true;
            //Check if you're using Bandaid
            if (RegrowRatePerSec > 0)
            {
                // A positive regrow rate swaps the normal bloon for the heart bloon; only the
                // normal bloon's collider is enabled either way.
                bloon.GetComponent<MeshRenderer>().enabled = false;
                heartBloon.GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                bloon.GetComponent<MeshRenderer>().enabled = true;
                heartBloon.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        

        //Check fortification
        if(FortificationHealth <= 0)
        {
            // All fortification models are hidden once the fortification is used up.
            NormalBloonFortification.SetActive(false);
            BFBFortification.SetActive(false);
            MOABFortification.SetActive(false);
            ZOMGFortification.SetActive(false);
            HeartBloonFortification.SetActive(false);
        }
        else
        {
            
            // Uses the same bands as the model switch, so the fortification matches the visible
            // MOAB, BFB or ZOMG.
            if(MOABHealth > 0)
            {
                //MOAB or BFB fortification
                if(MOABHealth <= 100)
                {
                    MOABFortification.SetActive(true);
                    ZOMGFortification.SetActive(false);
                    BFBFortification.SetActive(false);
                    HeartBloonFortification.SetActive(false);
                    NormalBloonFortification.SetActive(false);
                }
                else if(MOABHealth > 225)
                {
                    ZOMGFortification.SetActive(true);
                    BFBFortification.SetActive(false);
                    MOABFortification.SetActive(false);
                    HeartBloonFortification.SetActive(false);
                    NormalBloonFortification.SetActive(false);
                }
                else
                {
                    ZOMGFortification.SetActive(false);
                    BFBFortification.SetActive(true);
                    MOABFortification.SetActive(false);
                    HeartBloonFortification.SetActive(false);
                    NormalBloonFortification.SetActive(false);
                }
            }
            else
            {
                //Normal bloon or heart bloon fortification
                if(RegrowRatePerSec > 0)
                {
                    // Without a big-bloon form, the heart or normal fortification follows the same
                    // regrow-rate rule as the bloon model.
                    HeartBloonFortification.SetActive(true);
                    ZOMGFortification.SetActive(false);
                    BFBFortification.SetActive(false);
                    MOABFortification.SetActive(false);
                    NormalBloonFortification.SetActive(false);
                }
                else
                {
                    NormalBloonFortification.SetActive(true);
                    ZOMGFortification.SetActive(false);
                    BFBFortification.SetActive(false);
                    MOABFortification.SetActive(false);
                    HeartBloonFortification.SetActive(false);
                }
            }
        }
        
    }

    /// <summary>
    /// A death costs one life, clears the per-round ability flags, moves the player and camera to
    /// StartPoint, and resets corrosion, Health and MOABHealth.
    /// </summary>
    void CheckDeath(){
        if (PlayerHealth.Health < 1){
            PlayerHealth.PlayerLives -= 1;
            BloonAbilityController.speedBoostUsedThisRound = false;
            BloonAbilityController.regenAmpUsedThisRound = false;
            BloonAbilityController.fortificationUsedThisRound = false;
            BloonAbilityController.empUsedThisRound = false;
            // The CharacterController is turned off around the teleport because, while enabled, it
            // can override a direct transform position change.
            GetComponent<CharacterController>().enabled = false;
            GetComponent<CharacterController>().transform.position = GameObject.Find("StartPoint").transform.position;
            GetComponent<CharacterController>().enabled = true;
            GameObject.Find("3rdPersonCm").transform.position = GameObject.Find("StartPoint").transform.position;
            // Additional logic for when the player dies
            PlayerHealth.playerCorrosiveTimeRemaining = 0;
            PlayerHealth.Health = PlayerMaxHealth;
            PlayerHealth.MOABHealth = MOABMaxHealth;

            if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer"){ 
                // Money and the round timer are updated locally here, then the BroadcastDeath RPC
                // applies its own award and timer reset on every client, this one included.
                UpgradeShop.dollars += MultiplayerRoundController.MultiplayerRoundCounter * 200;
                MultiplayerRoundController.bloonTimeRemaining = MultiplayerRoundController.bloonTimePerRound;
                GetComponent<PhotonView>().RPC("BroadcastDeath", RpcTarget.All, PlayerLives);
            }

        }
    }

    void CheckIsPlayerGlued()
    {
        // Any active slow timer counts as glue here, whatever reason PlayerMove gave for it.
        if (PlayerMove.slowingReason == "glue" || PlayerMove.playerSlowedTimeRemaining > 0)
        {
            isPlayerGlued = true;
        }
        else
        {
            isPlayerGlued = false;
        }
    }

    public GameObject GlueOverlay;
    public GameObject HeartGlueOverlay;

    /// <summary>
    /// Heart or normal overlay follows the regrow rate, the same rule used for the visible bloon
    /// model.
    /// </summary>
    void ApplyGlueOverlay()
    {
        if (isPlayerGlued == false)
        {
            GlueOverlay.SetActive(false);
            HeartGlueOverlay.SetActive(false);
            isPlayerGlued = false;
        }
        else
        {
            if (RegrowRatePerSec > 0)
            {
                HeartGlueOverlay.SetActive(true);
            }else{
                GlueOverlay.SetActive(true);
            }
            
        }
    }
}
