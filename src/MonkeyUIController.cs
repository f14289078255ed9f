/*
 * Each frame, reads the tower projection and nearest tower from TowerPlacer and writes the HUD
 * text: the held projection's name and buy price, or else the nearest tower's name and upgrade
 * price when it is within 5 units, or else a plain buy prompt. It also shows the lives count from
 * PlayerHealth. The text objects are looked up by name once in Start, so they must exist in the
 * scene at that point.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonkeyUIController : MonoBehaviour
{
    private GameObject CurrentTowerText;
    private GameObject ControlsText;
    private GameObject BloonLivesText;
    private GameObject BloonLivesTextDesc;

    public TowerPlacer towerPlacer;
    public GameObject TowerProjection;
    public GameObject ClosestTower;

    public GameObject bloonPlayer;




    // Start is called before the first frame update
    void Start()
    {
        CurrentTowerText = GameObject.Find("Current Tower Text");
        ControlsText = GameObject.Find("Controls Text");
        BloonLivesText = GameObject.Find("BloonLivesCount");
        BloonLivesTextDesc = GameObject.Find("BloonLivesText");
        // Finds the object named Player and overwrites whatever was assigned to bloonPlayer in the
        // inspector.
        bloonPlayer = GameObject.Find("Player");

    }

    // Update is called once per frame
    void Update()
    {
        // Any exception here, for example from an unassigned towerPlacer, is swallowed and both
        // fields keep their previous values.
        try
        {
            ClosestTower = towerPlacer.closestTower;
            TowerProjection = towerPlacer.tempObject;
        }
        catch { }

        string costText = "";

        // A held projection takes priority, so the upgrade prompt only shows when nothing is being
        // placed.
        if (TowerProjection != null)
        {
            // Matches the full clone name; a name not listed leaves costText empty, so the label
            // is just the cleaned name and a trailing space.
            switch (TowerProjection.name)
            {
                case "DartMonkeyEffigy(Clone)":
                    costText = "($300)";
                    break;
                case "BombShooterEffigy(Clone)":
                    costText = "($300)";
                    break;
                case "TackShooterEffigy(Clone)":
                    costText = "($300)";
                    break;
                case "SuperMonkeyEffigy(Clone)":
                    costText = "($2400)";
                    break;
                case "IceMonkeyEffigy(Clone)":
                    costText = "($300)";
                    break;
                case "AceEffigy(Clone)":
                    costText = "($300)";
                    break;
                case "RoadSpikesEffigy(Clone)":
                    costText = "($250)";
                    break;
                case "MonkeyGlueEffigy(Clone)":
                    costText = "($100)";
                    break;
                case "GlueGunnerEffigy(Clone)":
                    costText = "($600)";
                    break;
                case "EngineerEffigy(Clone)":
                    costText = "($800)";
                    break;

            }

            CurrentTowerText.GetComponent<Text>().text = CleanString(TowerProjection.name) + " " + costText;
            ControlsText.GetComponent<Text>().text = "(F)Buy Tower (Q/E)Pick Tower (X)Cancel";
        }
        else if (ClosestTower != null && Vector3.Distance(ClosestTower.transform.position, this.transform.position) < 5)
        {
            // Reached only when the nearest tower is under 5 units from this object's own
            // position; unlisted tower names again get no cost text.
            switch (ClosestTower.name)
            {
                case "DartMonkey(Clone)":
                    costText = "($300 To Upgrade)";
                    break;
                case "BombShooter(Clone)":
                    costText = "($500 To Upgrade)";
                    break;
                case "TackShooter(Clone)":
                    costText = "($1000 To Upgrade)";
                    break;
                case "SuperMonkey(Clone)":
                    costText = "($3000 To Upgrade)";
                    break;
                case "IceMonkey(Clone)":
                    costText = "($1000 To Upgrade)";
                    break;
                case "Ace(Clone)":
                    costText = "($500 To Upgrade)";
                    break;
                case "GlueGunner(Clone)":
                    costText = "($600 To Upgrade)";
                    break;
                case "Engineer(Clone)":
                    costText = "($1000 To Upgrade)";
                    break;
            }

            CurrentTowerText.GetComponent<Text>().text = CleanString(ClosestTower.name) + " " + costText;
            ControlsText.GetComponent<Text>().text = "(F)Buy Another Tower (R)Upgrade (C)Sell";
        }
        else
        {
            CurrentTowerText.GetComponent<Text>().text = "";
            ControlsText.GetComponent<Text>().text = "(F)Buy Tower";
        }

        // Rewritten every frame, so the count follows PlayerLives without any event.
        BloonLivesText.GetComponent<Text>().text = PlayerHealth.PlayerLives.ToString();

    }

    /// <summary>
    /// Strips the clone and Effigy markers and spells out Lv2, e.g. DartMonkeyEffigy(Clone) becomes
    /// DartMonkey and BombShooterLv2(Clone) becomes BombShooter (Level 2).
    /// </summary>
    private string CleanString(string stringToClean)
    {
        stringToClean = stringToClean.Replace("(Clone)", "");
        stringToClean = stringToClean.Replace("Lv2", " (Level 2)");
        stringToClean = stringToClean.Replace("Effigy", "");

        return stringToClean;
    }
}
