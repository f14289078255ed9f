/*
 * Each frame applies two static switches to four named AudioSources. effectsOn sets the pop,
 * button and bomb sounds to fixed volumes or to silence, and musicOn does the same for the music.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    private GameObject popSound;
    private GameObject buttonSound;
    private GameObject bombSound;
    private GameObject music;

    public static bool effectsOn;
    public static bool musicOn;

    void Start()
    {
        popSound = GameObject.Find("Pop Sound");
        buttonSound = GameObject.Find("Button Press");
        bombSound = GameObject.Find("Bomb Sound");
        music = GameObject.Find("bloonsV1");

        // Start sets both switches back to true, so a setting chosen earlier is lost whenever this
        // component starts.
        effectsOn = true;
        musicOn = true;
    }

    void Update()
    {
        if (effectsOn)
        {
            popSound.GetComponent<AudioSource>().volume = 0.65f;
            buttonSound.GetComponent<AudioSource>().volume = 1.0f;
            bombSound.GetComponent<AudioSource>().volume = 0.7f;
        }
        else
        {
            popSound.GetComponent<AudioSource>().volume = 0.0f;
            buttonSound.GetComponent<AudioSource>().volume = 0.0f;
            bombSound.GetComponent<AudioSource>().volume = 0.0f;
        }

        if (musicOn)
            music.GetComponent<AudioSource>().volume = 0.8f;
        else
            music.GetComponent<AudioSource>().volume = 0.0f;
    }
}
