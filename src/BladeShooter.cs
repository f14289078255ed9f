/*
 * Spins the fire origin about its z axis every frame and, every fireRate seconds, fires one
 * projectile from each of its children but the first, each flying straight out from the origin's
 * centre at projectileSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BladeShooter : MonoBehaviour
{
	public GameObject projectile;
	public Transform fireOrigin;
	public float projectileSpeed;
	public GameObject balloon;

	private float dartAngle;

	public float fireRate;

	// Start is called before the first frame update
	void Start()
	{
		balloon = GameObject.Find("balloon");
		StartCoroutine(ShootWait());
		Physics.IgnoreLayerCollision(6, 6);
	}


	// Update is called once per frame
	void Update()
	{
		fireOrigin.transform.Rotate(0, 0, 100 * Time.deltaTime);
	}

	IEnumerator ShootWait()
	{
		while (true)
		{
			yield return new WaitForSeconds(fireRate);
			ShootDarts();
		}
	}

	void ShootDarts()
	{
		int count = 0;
		foreach (Transform child in fireOrigin.transform)
		{
			if (count > 0)
			{
				GameObject newDart = Instantiate(projectile, child.position, Quaternion.Euler(0, 0, 90));
				newDart.transform.SetParent(null);
				// Velocity points from the origin's centre out through the child, so the spread
				// turns with the current spin.
				newDart.GetComponent<Rigidbody>().velocity = -(fireOrigin.transform.position - child.position).normalized * projectileSpeed;
			}
			count++;
		}
	}
}
