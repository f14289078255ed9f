/*
 * Tracks the object named balloon, aims at a lead point ahead of it and fires bombs on a timer.
 * Update estimates the balloon's velocity from its last two positions and yaws toward that lead
 * while in range; the ShootWait coroutine calls ShootBomb every fireRate seconds, which fires only
 * when a balloon exists and is in range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombShooter : MonoBehaviour
{
    public LayerMask balloonMask;
    public float range;
    public GameObject projectile;
    public Transform firePoint;
    public float projectileSpeed;
	public GameObject balloon;

	public float RotationSpeed;

	private Vector3 previousPosition;
	private Vector3 bloonPrediction;

	public float fireRate;


	// Start is called before the first frame update
	void Start()
    {
		balloon = GameObject.Find("balloon");
		StartCoroutine(ShootWait());
	}
	// Update is called once per frame
	void Update()
    {
		if (balloon == null)
		{
			// Not spawned yet, or gone with its player: look again, and hold fire while there is none.
			balloon = GameObject.Find("balloon");
			if (balloon == null) return;
		}
		// Per-second velocity, so the prediction is where the balloon would be one second ahead:
		// moving 0.1 units in a 0.02 s frame gives 5 units per second and a lead 5 units ahead.
		Vector3 balloonMotion = ((balloon.transform.position - previousPosition) / Time.deltaTime);
		bloonPrediction = balloon.transform.position + balloonMotion;
		previousPosition = balloon.transform.position;

		if (Vector3.Distance(transform.position, balloon.transform.position) < range)
		{
			Quaternion lookRotation = Quaternion.LookRotation((bloonPrediction - transform.position).normalized);
			lookRotation.x = 0;
			lookRotation.z = 0;
			transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, Time.deltaTime * RotationSpeed);
		}
	}

	IEnumerator ShootWait()
	{
		while (true)
		{
			yield return new WaitForSeconds(fireRate);
			ShootBomb();
		}
	}
	public void ShootBomb()
	{
		if (balloon != null && Vector3.Distance(transform.position, balloon.transform.position) < range)
		{
			GameObject newBomb = Instantiate(projectile, firePoint);
			newBomb.transform.SetParent(null);
			newBomb.GetComponent<Rigidbody>().velocity = (bloonPrediction - firePoint.position).normalized * projectileSpeed;
		}
    }
}
