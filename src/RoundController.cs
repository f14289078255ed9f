/*
 * Drives the round loop. Start resets the static round state and opens round one. Each time the
 * Player enters this object's trigger in singleplayer, the game either ends with a win at the
 * mode's final round or StartNewRound runs again. StartNewRound clears per-round objects, pays out
 * money, refills health pools, resets ability flags and teleports the player to StartPoint. It
 * then randomly scatters consumables, either upgrades one level-one tower or spawns a new one, and
 * places a boss on the final round. Static fields carry the round number, end state and tower
 * damage to other classes.
 */
using UnityEngine;

public class RoundController : MonoBehaviour
{
    private GameObject player;
    private GameObject startPoint;
    private GameObject endPoint;

    /// <summary>
    /// Counts rounds started so far. The payout reads it before StartNewRound increments it, so
    /// afterwards it holds the current round's number.
    /// </summary>
    public static int RoundCounter;

    /// <summary>
    /// Set true, together with reasonForEnd "win", only by a singleplayer win in this class; Start
    /// clears it.
    /// </summary>
    public static bool GameFinished;
    public static string reasonForEnd;
    /// <summary>
    /// Raised here only, by one at rounds 40, 60, 80 and so on; PlasmaBall deals twice this value.
    /// </summary>
    public static int TowerDamage;
    //Tower prefabs for round spawning
    public GameObject DartMonkey;
    public GameObject BombShooter;
    public GameObject IceMonkey;
    public GameObject SuperMonkey;
    public GameObject TackShooter;
    /// <summary>
    /// Upgraded forms: the upgrade switch swaps a level-one tower for these, and later spawn tiers
    /// place DartMonkey2, TackShooter2 and Engineer2 directly.
    /// </summary>
    public GameObject DartMonkey2;
    public GameObject BombShooter2;
    public GameObject IceMonkey2;
    public GameObject SuperMonkey2;
    public GameObject TackShooter2;
    public GameObject Ace;
    public GameObject Ace2;
    public GameObject GlueGunner;
    public GameObject GlueGunner2;
    public GameObject RoadSpikes;
    public GameObject MonkeyGlue;
    public GameObject Engineer;
    public GameObject Engineer2;
    //Boss prefabs for round spawning
    public GameObject SunTemple;
    public GameObject SunAvatar;
    public GameObject SunGod;

    //Tower spawning
    public GameObject spawnPoint;
    void Start()
    {
        // Statics outlive a scene load, so the round state is reset here. Time.timeScale is global
        // and is set back to 1 as well.
        GameFinished = false;
        Time.timeScale = 1;
        RoundCounter = 0;
        player = GameObject.Find("Player");
        startPoint = GameObject.Find("StartPoint");
        endPoint = GameObject.Find("EndPoint");
        // The opening call pays nothing, since RoundCounter is still 0, and leaves the counter at
        // 1.
        StartNewRound();

    }
    void Update()
    {

    }




    private void OnTriggerEnter(Collider collider)
    {
        // Multiplayer rounds do not advance through this trigger at all.
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            if (collider.name == "Player")
            {
                // The counter already names the round in play. On easy, the call that starts round
                // 20 spawns the boss, so reaching this trigger again wins instead of starting
                // round 21. Endless never matches, so it keeps starting rounds.
                if (GameModeSelect.GameMode == "easy" && RoundCounter == 20)
                {
                    reasonForEnd = "win";
                    GameFinished = true;
                }
                else if (GameModeSelect.GameMode == "medium" && RoundCounter == 25)
                {
                    reasonForEnd = "win";
                    GameFinished = true;
                }
                else if (GameModeSelect.GameMode == "hard" && RoundCounter == 30)
                {
                    reasonForEnd = "win";
                    GameFinished = true;
                }
                else StartNewRound();
            }
        }
    }

    void StartNewRound()
    {
        PlayerHealth.regrowTimerStarted = false;
        // Flagging happens before anything new is spawned, so only the finished round's objects
        // are marked.
        DestroySingleRoundObjects();

        //money earned:
        //if easy
        if (GameModeSelect.GameMode == "easy") { UpgradeShop.dollars = UpgradeShop.dollars + (150 * RoundCounter); }

        //if medium
        if (GameModeSelect.GameMode == "medium") { UpgradeShop.dollars = UpgradeShop.dollars + (125 * RoundCounter); }

        //if hard
        if (GameModeSelect.GameMode == "hard") { UpgradeShop.dollars = UpgradeShop.dollars + (100 * RoundCounter); }

        //if endless
        if (GameModeSelect.GameMode == "endless") { UpgradeShop.dollars = UpgradeShop.dollars + (125 * RoundCounter); }

        // Every round starts with full Health and MOABHealth, whatever was lost before.
        PlayerHealth.Health = PlayerHealth.PlayerMaxHealth;

        PlayerHealth.MOABHealth = PlayerHealth.MOABMaxHealth;

        //Next round always starts with no corrosion
        PlayerHealth.playerCorrosiveTimeRemaining = 0f;
        // Fortification does not carry over; projectile and spike code drain it before the other
        // pools.
        PlayerHealth.FortificationHealth = 0;
        // All four ability flags are cleared, so none counts as used in the new round.
        BloonAbilityController.regenAmpUsedThisRound = false;
        BloonAbilityController.speedBoostUsedThisRound = false;
        BloonAbilityController.fortificationUsedThisRound = false;
        BloonAbilityController.empUsedThisRound = false;





        // An enabled CharacterController can overwrite a direct position change, so it is switched
        // off around the teleport to StartPoint.
        player.GetComponent<CharacterController>().enabled = false;
        player.GetComponent<CharacterController>().transform.position = startPoint.transform.position;
        player.GetComponent<CharacterController>().enabled = true;

        RoundCounter++;
        // From round 40 on, each multiple of 20 raises TowerDamage by one, so rounds 40, 60 and 80
        // give three raises.
        if(RoundCounter >= 40)
        {
            if(RoundCounter % 20 == 0)
            {
                TowerDamage++;
            }
        }

        // The int overload of Range excludes its maximum, so this yields 0 to 7, one value per
        // switch case; RoundToInt leaves ints unchanged.
        int randomCountertowerSpawnType = Mathf.RoundToInt(UnityEngine.Random.Range(0, 8));
        // Yields 0 or 1, which decides between upgrading and spawning below.
        int randomCounterUpgradeChance = Mathf.RoundToInt(UnityEngine.Random.Range(0, 2));


        // Consumables appear only after round 5, on a one-in-four roll (1 out of 0 to 3).
        if (Mathf.RoundToInt(UnityEngine.Random.Range(0, 4)) == 1 && RoundCounter > 5)
        {
            // Yields between 5 and 9 consumables.
            int consumableCount = Mathf.RoundToInt(UnityEngine.Random.Range(5, 10));

            for (int c = 0; c < consumableCount; c++)
            {
                int consumableType = Mathf.RoundToInt(UnityEngine.Random.Range(0, 2)); // 0 or 1
                // The search runs again on each pass, so points hidden earlier in the loop are
                // excluded. An empty result makes Range(0, 0) return 0, and the index then throws;
                // this block is outside the try below.
                GameObject[] SpawnPoints = GameObject.FindGameObjectsWithTag("ConsumableSpawnPoint");
                GameObject consumableSpawn = SpawnPoints[UnityEngine.Random.Range(0, SpawnPoints.Length)];
                consumableSpawn.SetActive(false); // Destroy waits for the frame's end; hidden now, it is not picked again

                if (consumableType == 1)
                {
                    Instantiate(RoadSpikes, consumableSpawn.transform.position, Quaternion.identity);
                    // The used point is removed, so no later round places another consumable
                    // there.
                    Destroy(consumableSpawn);
                }
                if (consumableType == 0) //glue
                {
                    Instantiate(MonkeyGlue, consumableSpawn.transform.position, Quaternion.identity);
                    Destroy(consumableSpawn);
                }
            }
        }

        // Any exception in the upgrade or spawn step, such as indexing an empty tower or
        // spawn-point array, is swallowed, so the boss checks below still run.
        try
        {//igrone due to other objects interfereing
            // Upgrade and spawn are exclusive. After round 5, half the rounds upgrade a tower;
            // every other round, including all of rounds 1 to 5, spawns one.
            if (randomCounterUpgradeChance == 1 && RoundCounter > 5)
            {
                GameObject[] lv1Towers = GameObject.FindGameObjectsWithTag("Lv1Tower");
                GameObject towerToUpgrade = lv1Towers[UnityEngine.Random.Range(0, lv1Towers.Length)];
                Debug.Log(towerToUpgrade);

                if (towerToUpgrade != null)
                {
                    // Instantiated copies carry the "(Clone)" suffix, which these names match. The
                    // replacement keeps the old tower's position and rotation and goes under
                    // Towers. A name that is not listed leaves the tower as it is.
                    switch (towerToUpgrade.name)
                    {
                        case "DartMonkey(Clone)":
                            Instantiate(DartMonkey2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                        case "BombShooter(Clone)":
                            Instantiate(BombShooter2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                        case "TackShooter(Clone)":
                            Instantiate(TackShooter2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                        case "SuperMonkey(Clone)":
                            Instantiate(SuperMonkey2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                        case "IceMonkey(Clone)":
                            Instantiate(IceMonkey2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                        case "Ace(Clone)":
                            Instantiate(Ace2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                        case "GlueGunner(Clone)":
                            Instantiate(GlueGunner2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                        case "Engineer(Clone)":
                            Instantiate(Engineer2, towerToUpgrade.transform.position, towerToUpgrade.transform.rotation).transform.SetParent(GameObject.Find("Towers").transform);
                            Destroy(towerToUpgrade);
                            break;
                    }
                }
            }
            else
            {
                // One random SpawnPoint per round hosts the new tower.
                GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
                GameObject spawn = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];

                if (RoundCounter < 10)
                {
                    // All eight values are covered; DartMonkey (cases 0 and 4) and BombShooter
                    // (cases 1 and 7) each take two, for 25% apiece.
                    switch (randomCountertowerSpawnType)
                    {
                        case 0:
                            Instantiate(DartMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 1
                            break;
                        case 1:
                            Instantiate(BombShooter, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 2 
                            break;
                        case 2:
                            Instantiate(IceMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 3 
                            break;
                        case 3:
                            Instantiate(TackShooter, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 4
                            break;
                        case 4:
                            Instantiate(DartMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 5
                            break;
                        case 5:
                            Instantiate(Ace, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 6
                            break;
                        case 6:
                            Instantiate(GlueGunner, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                            break;
                        case 7:
                            Instantiate(BombShooter, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 2 x 2 spawn rates
                            break;
                    }
                }
                // Rounds 10 to 29 spawn DartMonkey2 and TackShooter2 in place of their level-one
                // forms, give SuperMonkey two of eight cases, and add Engineer.
                if (RoundCounter >= 10 && RoundCounter < 30)
                {
                    switch (randomCountertowerSpawnType)
                    {
                        case 0:
                            Instantiate(DartMonkey2, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 1
                            break;
                        case 1:
                            Instantiate(BombShooter, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                            break;
                        case 2:
                            Instantiate(IceMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                            break;
                        case 3:
                            Instantiate(TackShooter2, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 4
                            break;
                        case 4:
                            Instantiate(SuperMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower super monkey
                            break;
                        case 5:
                            Instantiate(SuperMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 6
                            break;
                        case 6:
                            Instantiate(GlueGunner, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                            break;
                        case 7:
                            Instantiate(Engineer, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                            break;
                    }

                }
                // From round 30, case 5 spawns SunAvatar as an ordinary tower under Towers and
                // case 7 spawns Engineer2. On hard, round 30 gets this tier as well as its boss.
                if (RoundCounter >= 30)
                {
                     switch (randomCountertowerSpawnType)
                        {
                            case 0:
                                Instantiate(DartMonkey2, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 1
                                break;
                            case 1:
                                Instantiate(BombShooter, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                                break;
                            case 2:
                                Instantiate(IceMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                                break;
                            case 3:
                                Instantiate(TackShooter2, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 4
                                break;
                            case 4:
                                Instantiate(SuperMonkey, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 5
                                break;
                            case 5:
                                Instantiate(SunAvatar, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);//tower 6
                                break;
                            case 6:
                                Instantiate(GlueGunner, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                                break;
                            case 7:
                                Instantiate(Engineer2, spawn.transform.position, Quaternion.identity).transform.SetParent(GameObject.Find("Towers").transform);
                                break;
                    }
                }
                // Each spawn point hosts one tower and is then removed.
                Destroy(spawn);
            }
        }
        catch
        {

        }
        // These checks sit after the try, so a boss spawns even if the tower step failed; the easy
        // boss leaves existing towers alone.
        if (GameModeSelect.GameMode == "easy" && RoundCounter == 20)//spawn boss for easy mode 
        {
            Instantiate(SunAvatar, GameObject.Find("SunAvatarSpawn").transform.position, Quaternion.Euler(0, 0, 0));
        }
        if (GameModeSelect.GameMode == "medium" && RoundCounter == 25)//spawn boss for medium mode 
        {
            // SunTemple alone is placed with a -90° turn about x.
            Instantiate(SunTemple, GameObject.Find("SunGodSpawn").transform.position, Quaternion.Euler(-90, 0, 0));
            ClearTowersForBoss();

        }
        if (GameModeSelect.GameMode == "hard" && RoundCounter == 30)//spawn boss for hard mode 
        {
            Instantiate(SunGod, GameObject.Find("SunGodSpawn").transform.position, Quaternion.Euler(0, 0, 0));
            ClearTowersForBoss();
        }
    }



    /// <summary>
    /// Range(0, 2) gives 0 or 1, so each tower has a 50% chance of removal; Abs and RoundToInt
    /// change nothing. Destroy waits for the frame's end, so removing children does not disturb
    /// this loop. The boss just spawned is not parented to Towers, so it is never a candidate.
    /// </summary>
    private void ClearTowersForBoss() //delete tower at 50% chance before boss round for medium and hard
    {
        foreach (Transform child in GameObject.Find("Towers").transform)
        {
            if (Mathf.RoundToInt(Mathf.Abs(UnityEngine.Random.Range(0, 2))) == 1)
            {
                Instantiate(spawnPoint, child.position, Quaternion.identity);
                Destroy(child.gameObject);
            }
        }
    }

    

    /// <summary>
    /// Only sets DestroyFlag on every active EndOfRoundDestroy found; nothing is destroyed in this
    /// method.
    /// </summary>
    void DestroySingleRoundObjects()
    {
        EndOfRoundDestroy[] objects = FindObjectsOfType<EndOfRoundDestroy>();

        foreach (var o in objects)
        {
            o.DestroyFlag = true;
        }
    }

}
