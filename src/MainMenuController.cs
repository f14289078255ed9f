/*
 * Main-menu button that plays the button sound and opens SingleOrMulti.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public void LoadLevelSelect()
    {
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("SingleOrMulti");
    }
}
