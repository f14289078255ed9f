using UnityEngine;

public class GameVersion : MonoBehaviour
{
    public static string GameVersionString;
    // Start is called before the first frame update
    void Start()
    {
        GameVersionString = "1.2.1";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
