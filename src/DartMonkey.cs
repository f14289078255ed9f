/*
 * Turns toward a predicted balloon position and drives the Animator's isShooting flag; ShootDart
 * launches a dart from firePoint toward that prediction. Each frame Update refreshes the balloon
 * reference, recomputes the prediction and clears the flag. Shoot then sets the flag again only
 * while the balloon is within range.
 */
using UnityEngine;

public class DartMonkey : MonoBehaviour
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

	// Start is called before the first frame update
	void Start()
	{
		balloon = GameObject.Find("balloon");
		GetComponent<Animator>().SetBool("isShooting", false);
	}

	// Update is called once per frame
	void Update()
	{
		if (balloon == null)
		{
			// Not spawned yet, or gone with its player: look again, and hold fire while there is none.
			balloon = GameObject.Find("balloon");
			GetComponent<Animator>().SetBool("isShooting", false);
			if (balloon == null) return;
		}
		// Lerp goes halfway back, so only half the frame's movement counts: 0.2 units in 0.02 s
		// gives 5 units per second, not 10, and the lead point is 5 units ahead.
		Vector3 balloonMotion = ((balloon.transform.position - Vector3.Lerp(balloon.transform.position, previousPosition, 0.5f)) / Time.deltaTime);
		bloonPrediction = balloon.transform.position + balloonMotion;
		previousPosition = balloon.transform.position;

		GetComponent<Animator>().SetBool("isShooting", false);
		Shoot();
	}

	void Shoot()
	{
		if (Vector3.Distance(transform.position, balloon.transform.position) < range)
		{
			Quaternion lookRotation = Quaternion.LookRotation((bloonPrediction - transform.position).normalized);
			lookRotation.x = 0;
			lookRotation.z = 0;
			transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, Time.deltaTime * RotationSpeed);
			GetComponent<Animator>().SetBool("isShooting", true);
		}
	}

	void ShootDart()
	{
		GameObject newDart = Instantiate(projectile, firePoint);
		newDart.transform.SetParent(null);
		newDart.GetComponent<Rigidbody>().velocity = (bloonPrediction - firePoint.position).normalized * projectileSpeed;
	}
}
