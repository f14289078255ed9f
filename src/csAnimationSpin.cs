/*
 * Each frame, looks up this object's Animation component and plays it.
 */
using UnityEngine;

public class csAnimationSpin : MonoBehaviour
{
	Animation an;

	void Update ()
	{
		an = gameObject.GetComponent<Animation> ();
		an.Play ();
	}
}
