/*
 * Flies nose-first along its velocity and removes itself after ten seconds if it hits nothing. On
 * a collision or trigger contact it spawns the explosion prefab, plays the bomb sound unless it is
 * a SmolBomb clone, damages the player when the player is over 3 units from StartPoint and under 6
 * from the bomb, then destroys itself. The trigger path adds an ownership check and lets
 * FortificationHealth take the hit first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
	private GameObject player;
	public GameObject explosion;

	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(destroyAfterTime());
	}

	// Update is called once per frame
	void Update()
	{
		transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody>().velocity, Vector3.up);
	}

	IEnumerator destroyAfterTime()
	{
		yield return new WaitForSeconds(10.0f);

		Destroy(gameObject);
	}

	void OnCollisionEnter(Collision collision)
	{

		Instantiate(explosion, transform.position, Quaternion.identity);

		//missile behaviour for single player (note that hitboxes are small, so I'm surprised if anyone registers a hit)

		if (transform.name != "SmolBomb(Clone)")
			GameObject.Find("Bomb Sound").GetComponent<AudioSource>().Play();

		player = GameObject.Find("Player");
		// Example: a player 5 units from StartPoint and 4 from the blast is hit; at 2 units from
		// StartPoint, or 7 from the blast, nothing is taken.
		if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3f && Vector3.Distance(player.transform.position, transform.position) < 6)
		{
			Debug.Log("Explosion Hit Balloon");

			if (PlayerHealth.MOABHealth <= 0)
			{
				// MOABHealth shields Health: only when it is 0 or below does Health drop, and even
				// then not while Health equals 6 or 7.
				if (PlayerHealth.Health != 6 && PlayerHealth.Health != 7)
				{
					PlayerHealth.Health -= RoundController.TowerDamage;
					GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
					GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
				}

			}
			else
			{
				PlayerHealth.MOABHealth -= RoundController.TowerDamage;
			}
		}
		Destroy(gameObject);
	}


	void OnTriggerEnter(Collider collider)
	{
		// Spawned before the ownership check, so the explosion shows whether or not damage is
		// applied.
		Instantiate(explosion, transform.position, Quaternion.identity);

		//multiplayer variation of the collision code

		if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<Photon.Pun.PhotonView>().IsMine)
		{
			if (transform.name != "SmolBomb(Clone)")
				GameObject.Find("Bomb Sound").GetComponent<AudioSource>().Play();

			player = GameObject.Find("Player");
			if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3f && Vector3.Distance(player.transform.position, transform.position) < 6)
			{
				Debug.Log("Explosion Hit Balloon");

				if (PlayerHealth.FortificationHealth > 0)
					PlayerHealth.FortificationHealth -= RoundController.TowerDamage;
				else if (PlayerHealth.MOABHealth <= 0)
				{
					if (PlayerHealth.Health != 6 && PlayerHealth.Health != 7)
					{
						PlayerHealth.Health -= RoundController.TowerDamage;
						GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
						GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
					}

				}
				else
					PlayerHealth.MOABHealth -= RoundController.TowerDamage;
			}
		}
		Destroy(gameObject);
	}
}
