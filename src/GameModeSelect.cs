/*
 * Menu handlers for the game-mode screen: each difficulty button stores its mode in the static
 * GameMode, plays the shared button sound, then loads the scene for the level name that
 * LevelSelect stored earlier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameModeSelect : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen mode outlives the scene load; it holds easy, medium, hard or endless.
    /// </summary>
    public static string GameMode;
    public void EasySelect()
    {
        GameMode = "easy";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        LoadLevel();
    }
    public void MediumSelect()
    {
        GameMode = "medium";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        LoadLevel();
    }
    public void HardSelect()
    {
        GameMode = "hard";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        LoadLevel();
    }

    public void EndlessSelect()
    {
        GameMode = "endless";
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        LoadLevel();
    }

    public void BackButton()
    {
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("LevelSelect");
    }

    /// <summary>
    /// Maps LevelSelected to a scene, e.g. MonkeyMeadow loads Level1 and Hedge loads Level2; a null
    /// or unlisted name loads nothing and this scene stays open.
    /// </summary>
    public void LoadLevel()
    {
        if(LevelSelect.LevelSelected == ("Hedge")){
            SceneManager.LoadScene("Level2");
        }
        if (LevelSelect.LevelSelected == ("MonkeyMeadow"))
        {
            SceneManager.LoadScene("Level1");
        }
        if (LevelSelect.LevelSelected == ("MonkeyVillage"))
        {
            SceneManager.LoadScene("Level3");
        }
        if (LevelSelect.LevelSelected == ("ParkPath"))
        {
            SceneManager.LoadScene("Level4");
        }
        if (LevelSelect.LevelSelected == ("Cornfield"))
        {
            SceneManager.LoadScene("Level5");
        }
    }
}
