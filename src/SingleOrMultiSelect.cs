/*
 * Stores the chosen mode in a static string that the match scripts compare against "Singleplayer"
 * and "Multiplayer", plays the click sound and opens level select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SingleOrMultiSelect : MonoBehaviour
{
    public static string SingleOrMulti;
    public void SinglePlayerSelected()
    {
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SingleOrMulti = "Singleplayer";
        SceneManager.LoadScene("LevelSelect");
    }
    public void MultiPlayerSelected()
    {
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SingleOrMulti = "Multiplayer";
        SceneManager.LoadScene("LevelSelect");
    }
    public void QuitSelected()
    {
        Application.Quit();
    }
}
