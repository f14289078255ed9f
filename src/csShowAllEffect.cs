/*
 * Cycles through a list of effect prefabs, spawning each at the world origin. Z steps back, X
 * steps forward and C spawns the current one again. The label shows a one-based number and the
 * entry's name, so EffectName and Effect must line up index for index.
 */
using UnityEngine;
using UnityEngine.UI;

public class csShowAllEffect : MonoBehaviour
{
	public string[] EffectName;

	public Transform[] Effect;

	public Text Text1;

	public int i = 0;

	// Instantiated effect the first time.
	void Start () {
		Instantiate (Effect [i], new Vector3(0, 0, 0), Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
		// Index 0 is shown as "1:" followed by its name.
		Text1.text = (i + 1).ToString () + ":" + EffectName [i];
		// Press z
		if (Input.GetKeyDown (KeyCode.Z))
		{
			// Reduce i to record the previous effect.
			if (i <= 0)
			{
				// Going back from the first entry wraps to index 51, so both arrays need at least
				// 52 entries.
				i = 51;
			} else 
			{
				i = i - 1;
			}
            
            // Instantiate effect with Transform, Position, Rotation
            Instantiate (Effect [i], new Vector3(0, 0, 0), Quaternion.identity);
		}
		// Press X
		if (Input.GetKeyDown (KeyCode.X)) 
		{
			// Enlarge i to record the next effect.
			if (i < 51)
			{
				i = i + 1;
			} else
			{
				// Going forward from index 51 wraps to 0.
				i = 0;
			}
            
            // Instantiate effect with Transform, Position, Rotation
            Instantiate (Effect [i], new Vector3(0, 0, 0), Quaternion.identity);
		}

        // Press C
        if (Input.GetKeyDown(KeyCode.C))
        {
            Instantiate (Effect [i], new Vector3(0, 0, 0), Quaternion.identity);
        }
    }
}
