/*
 * Handlers for the level-select screen: each level button records its level name in the static
 * LevelSelected, plays the button sound and opens the game-mode scene, where
 * GameModeSelect.LoadLevel reads that name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// Must equal one of the names GameModeSelect.LoadLevel checks, or choosing a mode loads no
    /// level.
    /// </summary>
    public static string LevelSelected;

    public void SelectedHedge()
    {
        LevelSelected = "Hedge";
        // GameObject.Find searches by name on every call and returns null if no active object is
        // named Button Press, so GetComponent then throws and the scene never loads.
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("GameModeSelect");
    }

    public void SelectedMonkeyMeadow()
    {
        LevelSelected = "MonkeyMeadow";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("GameModeSelect");
    }

    public void SelectedMonkeyVillage()
    {
        LevelSelected = "MonkeyVillage";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("GameModeSelect");
    }

    public void SelectedParkPath()
    {
        LevelSelected = "ParkPath";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("GameModeSelect");
    }

    public void SelectedCornfield()
    {
        LevelSelected = "Cornfield";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("GameModeSelect");
    }

    public void BackButton()
    {
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("SingleOrMulti");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
