using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class TowerPlacer : MonoBehaviour
{
    //this class handles the monkey player for MOBA - it allows the loading of 3D effigies of towers to place in the arena,
    //before it checks that it is not too close to another tower or within the base, as you cannot place towers within the bloon area or within
    //a boundary, then once they are "locked" into place, it instantiates their real versions.
    //it also was handles the upgrading of towers and overriding old tower positions with a new upgraded tower, fully networked
    
    public GameObject towerToInstantiate;
    public GameObject tempObject;
    private RaycastHit rayHit;
    private Camera cam;
    public LayerMask terrainMask;
    private Vector3 currentPlacingPosition;
    private bool withinUpgradeDistance;
    public GameObject closestTower;
    public List<GameObject> towers;
    public PhotonView view;
    public Transform monkeyTransform;

    private bool canTowerBePlacedBool;

    //Blue material is when tower effigy can be placed
    public Material blueTowerEffigyMat;
    //red material is whe tower effigy cannot be placed
    public Material redTowerEffigyMat;

    //our current tower index for Lv1 towers, you can press q and e to change the index and swap which tower you will place, remember that upgraded towers
    //are not placed this way
    public int CurrentTowerIndex;

    List<GameObject> Lv1effigies;
    public GameObject AceEffigy;
    public GameObject BombShooterEffigy;
    public GameObject DartMonkeyEffigy;
    public GameObject IceMonkeyEffigy;
    public GameObject SuperMonkeyEffigy;
    public GameObject TackShooterEffigy;

    public GameObject RoadSpikesEffigy;
    public GameObject MonkeyGlueEffigy;
    public GameObject GlueGunnerEffigy;
    public GameObject EngineerEffigy;


    //Real towers and effigies to place
    public GameObject RoadSpikes;
    public GameObject MonkeyGlue;

    //Lv1 Towers
    public GameObject Ace;
    public GameObject BombShooter;
    public GameObject DartMonkey;
    public GameObject IceMonkey;
    public GameObject SuperMonkey;
    public GameObject TackShooter;

    //Lv2 Towers
    public GameObject Ace2;
    public GameObject BombShooter2;
    public GameObject DartMonkey2;
    public GameObject IceMonkey2;
    public GameObject SuperMonkey2;
    public GameObject TackShooter2;

    public GameObject GlueGunner;
    public GameObject GlueGunner2;

    public GameObject Engineer;
    public GameObject Engineer2;

    GameObject CurrentTowerText;
    GameObject ControlsText;

    // Start is called before the first frame update
    void Start()
    {
        if (MultiplayerController.currentPlayerType != "monkey")
        {
            this.enabled = false;
        }

        withinUpgradeDistance = false;

        cam = Camera.main;

        Lv1effigies = new List<GameObject>();

        towers = new List<GameObject>();

        
        Lv1effigies.Add(AceEffigy);
        Lv1effigies.Add(BombShooterEffigy);
        Lv1effigies.Add(DartMonkeyEffigy);
        Lv1effigies.Add(IceMonkeyEffigy);
        Lv1effigies.Add(SuperMonkeyEffigy);
        Lv1effigies.Add(TackShooterEffigy);
        Lv1effigies.Add(GlueGunnerEffigy);
        Lv1effigies.Add(RoadSpikesEffigy);
        Lv1effigies.Add(MonkeyGlueEffigy);
        Lv1effigies.Add(EngineerEffigy);

        CurrentTowerText = GameObject.Find("Current Tower Text");
        ControlsText = GameObject.Find("Controls Text");

    }

    // Update is called once per frame
    void Update()
    {

        if (tempObject != null) //if we are placing a tower currently, like the effigies being loaded in, this block of code executes
        {

            CanTowerBePlaced(); //checks we are allowed to place tower where we are trying to
            //Pressing Q and E change the current tower, so destroy the current, increment or decrement the index and instantiate the new
            if (Input.GetKeyDown(KeyCode.E))
            {
                CurrentTowerIndex += 1;
                Destroy(tempObject);
                tempObject = Instantiate(Lv1effigies[(CurrentTowerIndex) % Lv1effigies.Count], new Vector3(0, 0, 0), Quaternion.identity);
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                if (CurrentTowerIndex == 0)
                {
                    CurrentTowerIndex += Lv1effigies.Count; // add a full cycle to stop out of bounds as it will modulo later
                }
                CurrentTowerIndex -= 1;
                Destroy(tempObject);
                tempObject = Instantiate(Lv1effigies[(CurrentTowerIndex) % Lv1effigies.Count], new Vector3(0, 0, 0), Quaternion.identity);
            }


            //we check by raycast what the point on the terrain is so we can place the effigies based on a ray cast system from our monkey looking forward
            //lets us place in our field of view rather than where our cursor is
            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out rayHit, Mathf.Infinity, terrainMask))
            {
                currentPlacingPosition = rayHit.point;
                tempObject.transform.position = rayHit.point;
            }

            //if we press f and we are allowed to place, instantiate the real tower where our tower effigy was/ 
            //also while statement, depending on what tower we chose we instantiate the correct one and all the children are instantiated too
            if (Input.GetKeyDown(KeyCode.F) && canTowerBePlacedBool)
            {
                //code repeated for every tower, instantiate when F is pressed and allowed to
                if (tempObject.name == "AceEffigy(Clone)")
                {
                    InstantiateTower(Ace, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "BombShooterEffigy(Clone)")
                {
                    InstantiateTower(BombShooter, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "DartMonkeyEffigy(Clone)")
                {
                    InstantiateTower(DartMonkey, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "EngineerEffigy(Clone)")
                {
                    InstantiateTower(Engineer, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "IceMonkeyEffigy(Clone)")
                {
                    InstantiateTower(IceMonkey, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "SuperMonkeyEffigy(Clone)")
                {
                    InstantiateTower(SuperMonkey, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "TackShooterEffigy(Clone)")
                {
                    InstantiateTower(TackShooter, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "RoadSpikesEffigy(Clone)")
                {
                    InstantiateTower(RoadSpikes, currentPlacingPosition, Quaternion.identity);

                }
                if (tempObject.name == "MonkeyGlueEffigy(Clone)")
                {
                    InstantiateTower(MonkeyGlue, currentPlacingPosition, Quaternion.identity);
                }
                if (tempObject.name == "GlueGunnerEffigy(Clone)")
                {
                    InstantiateTower(GlueGunner, currentPlacingPosition, Quaternion.identity);
                }

                Destroy(tempObject); // destroys the tower effigy
            }

            //allows X to also cancel effigy instantiation before placing the next one so as to not clog up the screen with sides of towers textures
            if (Input.GetKeyDown(KeyCode.X))
            {
                Destroy(tempObject);
            }

        }
        else //if there is not tower being placed, the if-else statement starts to check if we want to place one
        {
            
            if (Input.GetKeyDown(KeyCode.F) && tempObject == null)
            {
                tempObject = Instantiate(AceEffigy, new Vector3(0, 0, 0), Quaternion.identity); //quickly instantiates ace effigy
            }


            //If there are any towers on the scene, get the closest tower and then see if we are within 5 units of that tower
            if (towers.Count > 0)
            {
                closestTower = GetClosestTower(monkeyTransform.position); //finds closest tower to monkey
                if (Vector3.Distance(closestTower.transform.position, monkeyTransform.position) < 5f) //if within 5 meters
                {
                    //checks are repeated per tower, shows upgrade path and sell option with key presses, some are limited by upgrade shop dollars
                    //or if they are of max level
                    if (closestTower.name == "Engineer(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (Engineer2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(Engineer2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "Ace(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (Ace2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(Ace2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "BombShooter(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (BombShooter2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(BombShooter2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }
                    if (closestTower.name == "DartMonkey(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (DartMonkey2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(DartMonkey2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }
                    if (closestTower.name == "IceMonkey(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (IceMonkey2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(IceMonkey2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }
                    if (closestTower.name == "SuperMonkey(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (SuperMonkey2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(SuperMonkey2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }
                    if (closestTower.name == "TackShooter(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (TackShooter2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(TackShooter2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }
                    if (closestTower.name == "GlueGunner(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.R))
                        {
                            if (GlueGunner2.GetComponent<TowerCost>().Cost <= UpgradeShop.dollars)
                            {
                                InstantiateTower(GlueGunner2, closestTower.transform.position, Quaternion.identity);
                                RemoveTower(closestTower, false);
                            }
                            
                        }

                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }
                    if (closestTower.name == "EngineerLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "AceLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "BombShooterLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "DartMonkeyLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "IceMonkeyLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "SuperMonkeyLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "TackShooterLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }

                    if (closestTower.name == "GlueGunnerLv2(Clone)")
                    {
                        if (Input.GetKeyDown(KeyCode.C))
                        {
                            RemoveTower(closestTower, true);
                        }
                    }
                }
            }
        }
    }

    void CanTowerBePlaced()
    {
        
        float DistanceFromClosest = Mathf.Infinity;

        //Get the distance to the closest tower, if there are any
        if (towers.Count > 0)
        {
            DistanceFromClosest = Vector3.Distance(GetClosestTower(tempObject.transform.position).transform.position, tempObject.transform.position);
        }

        //check if we are within 5 units of the player
        if (Vector3.Distance(tempObject.transform.position, GameObject.Find("Player").transform.position) < 5f)
        {
            canTowerBePlacedBool = false;
            ChangeMaterialsOfEffigy(redTowerEffigyMat);
            return;
        }

        //iterate through all monkey boundaries to see if any of them contain the point of the rayhit
        foreach (Transform item in GameObject.Find("MonkeyBoundaries").transform)
        {
            Bounds b = item.gameObject.GetComponent<Collider>().bounds;

            if (b.Contains(tempObject.transform.position))
            {
                canTowerBePlacedBool = false;
                ChangeMaterialsOfEffigy(redTowerEffigyMat);
                return;
            }
        }


        //this code checks we are more than 2.5 from another tower and within a terrain boundary, while road spikes and glue
        //only need to be more than 2 from another tower, so we can place them near towers
        if (tempObject.name != "RoadSpikesEffigy(Clone)" && tempObject.name != "MonkeyGlueEffigy(Clone)")
        {

            foreach (Transform item in GameObject.Find("TerrainBoundaries").transform)
            {
                if (DistanceFromClosest > 2.5f)
                {
                    Bounds b = item.gameObject.GetComponent<Collider>().bounds;

                    if (b.Contains(tempObject.transform.position))
                    {
                        canTowerBePlacedBool = true;
                        ChangeMaterialsOfEffigy(blueTowerEffigyMat);
                        return;
                    }
                }
            }
        }
        else if (DistanceFromClosest > 2f)
        {
            canTowerBePlacedBool = true;
            ChangeMaterialsOfEffigy(blueTowerEffigyMat);
            return;
        }

        canTowerBePlacedBool = false;
        ChangeMaterialsOfEffigy(redTowerEffigyMat);
    }

    //Simple function to help change the red or blue materials
    void ChangeMaterialsOfEffigy(Material newMat)
    {
        foreach (Renderer render in tempObject.GetComponentsInChildren<Renderer>())
        {
            Material[] newMats = new Material[render.sharedMaterials.Length];
            //Adjust so each material is the correct colour
            for (int i = 0; i < render.sharedMaterials.Length; i++)
            {
                newMats[i] = newMat;
            }
            render.sharedMaterials = newMats;
        }
    }

    //simple function which loops through all towers to find closest one and returns it
    GameObject GetClosestTower(Vector3 posToCheck)
    {
        Transform closest = null;

        float distanceToTower = Mathf.Infinity;

        //loops through towers to see which one is the closest to the player and return that Game Object
        foreach (Transform t in GameObject.Find("Towers").transform)
        {
            float dist = Vector3.Distance(t.position, posToCheck);
            if (dist < distanceToTower)
            {
                closest = t;
                distanceToTower = dist;
            }
        }
        return closest.gameObject;
    }

    public void RemoveTower(GameObject tower, bool isSelling = false) //function that takes in a tower to remove from the game, if selling it, we also accumulate back gold via dollars
    {
        //remove cash from player and award tower value back if it was sold
        if (isSelling)
        {
            UpgradeShop.dollars += Mathf.RoundToInt(tower.GetComponent<TowerCost>().Cost / 2f);
        }
        //destroys tower network-wide if in multiplayer by doing it through RPC
        if (PhotonNetwork.CurrentRoom == null)
        {
            towers.Remove(tower);
            Destroy(tower);
        }
        else
        {
            view.RPC("RPCTowerDestroy", RpcTarget.All, tower.transform.position);

        }
    }


    //Code has to go on this game object, best way I found which uses the RPC calls as they cannot work on non mono behaviour markups of a class
    //function to instantiate a game object to all clients in room
    GameObject InstantiateTower(GameObject tower, Vector3 towerPosition, Quaternion towerRotation)
    {

        if (UpgradeShop.dollars < tower.GetComponent<TowerCost>().Cost)
        {
            return this.gameObject;
        }
        UpgradeShop.dollars -= tower.GetComponent<TowerCost>().Cost;

        //if we are not in a room, singleplayer, place the tower but instantiate the children too, so rotating and assorted parts work
        if (PhotonNetwork.CurrentRoom == null)
        {
            GameObject towerInstantiated = Instantiate(tower, towerPosition, towerRotation); //this means child objects get instantiated too
            towerInstantiated.SetActive(true);
            if (towerInstantiated.name != "RoadSpikes(Clone)" && towerInstantiated.name != "MonkeyGlue(Clone)")
            {
                towerInstantiated.transform.parent = GameObject.Find("Towers").transform; //parent the tower under the Towers object
                towers.Add(towerInstantiated); //adds tower to our towers list
            }
        }
        else //if in a room, instantiate tower with RPC to all other users
        {
            view.RPC("RPCTowerSpawn", RpcTarget.All, towerPosition, tower.name);
        }


        return this.gameObject;
    }


    //RPC function for instantiating towers in sync
    [PunRPC]
    void RPCTowerSpawn(Vector3 towerSpawnPos, string TowerString)
    {
        GameObject spawnedTower;
        if (TowerString == "DartMonkey")
        {
            spawnedTower = Instantiate(DartMonkey, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "BombShooter")
        {
            spawnedTower = Instantiate(BombShooter, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "IceMonkey")
        {
            spawnedTower = Instantiate(IceMonkey, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "SuperMonkey")
        {
            spawnedTower = Instantiate(SuperMonkey, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "TackShooter")
        {
            spawnedTower = Instantiate(TackShooter, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "Ace")
        {
            spawnedTower = Instantiate(Ace, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "GlueGunner")
        {
            spawnedTower = Instantiate(GlueGunner, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "Engineer")
        {
            spawnedTower = Instantiate(Engineer, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "DartMonkeyLv2")
        {
            spawnedTower = Instantiate(DartMonkey2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "BombShooterLv2")
        {
            spawnedTower = Instantiate(BombShooter2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "IceMonkeyLv2")
        {
            spawnedTower = Instantiate(IceMonkey2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "SuperMonkeyLv2")
        {
            spawnedTower = Instantiate(SuperMonkey2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "TackShooterLv2")
        {
            spawnedTower = Instantiate(TackShooter2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "AceLv2")
        {
            spawnedTower = Instantiate(Ace2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "GlueGunnerLv2")
        {
            spawnedTower = Instantiate(GlueGunner2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "EngineerLv2")
        {
            spawnedTower = Instantiate(Engineer2, towerSpawnPos, Quaternion.identity);
        }
        else if (TowerString == "RoadSpikes")
        {
            spawnedTower = Instantiate(RoadSpikes, towerSpawnPos, Quaternion.identity);
            return;
        }
        else if (TowerString == "MonkeyGlue")
        {
            spawnedTower = Instantiate(MonkeyGlue, towerSpawnPos, Quaternion.identity);
            return;
        }
        else
        {
            spawnedTower = Instantiate(DartMonkey, towerSpawnPos, Quaternion.identity);
        }

        //Set the Parent to Towers and set active, add it to towers list...
        spawnedTower.transform.parent = GameObject.Find("Towers").transform;
        spawnedTower.SetActive(true);
        towers.Add(spawnedTower);
    }

    //RPC to destroy a tower on the position it is currently located at
    [PunRPC]
    void RPCTowerDestroy(Vector3 towerLocation)
    {
        GameObject tower;
        Transform closest = null;
        float distanceToTower = Mathf.Infinity;

        //Loop through towers to find the closest and then remove it, destroy it from all clients 
        foreach(GameObject twr in towers){
            float dist = Vector3.Distance(twr.transform.position, towerLocation);
            if (dist < distanceToTower)
            {
                closest = twr.transform;
                distanceToTower = dist;
            }
        }
        tower = closest.gameObject;
        towers.Remove(tower);
        Destroy(tower);
           
    }

}
