using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyTackAfterTime : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(DestroyTack());
	}

	IEnumerator DestroyTack()
	{
		yield return new WaitForSeconds(0.15f);
		Destroy(gameObject);
	}
}
