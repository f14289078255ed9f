/*
 * Each frame, frees the mouse cursor and sets the static UIopen flag while any of four menu panels
 * is active, and relocks it once all are hidden.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
    public GameObject endScreen;
    public GameObject pauseMenu;
    public GameObject shopUI;
    public GameObject freePlayUI;
    /// <summary>
    /// Static, so other classes read one shared value, rewritten every frame.
    /// </summary>
    public static bool UIopen;
    private void Awake()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (endScreen.activeInHierarchy || pauseMenu.activeInHierarchy || shopUI.activeInHierarchy || freePlayUI.activeInHierarchy)
        {
            Cursor.lockState = CursorLockMode.None;
            UIopen = true;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            UIopen = false;
        }
    }
}
