/*
 * Flies along its velocity and self-destructs after ten seconds. On contact it explodes and
 * damages the player if the player is within 4 units and over 3 units from StartPoint. It then
 * scatters eight small bombs and destroys itself. The trigger path applies the explosion, sound
 * and damage only in singleplayer or for the owning player and lets FortificationHealth absorb the
 * hit first. It still scatters the small bombs in every case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClusterBomb : MonoBehaviour
{
	private GameObject player;
	public GameObject explosion;
	public GameObject smolBomb;

	// Start is called before the first frame update
	void Start()
	{
		// This changes the scene-wide physics matrix, so objects on layer 6 stop colliding with
		// each other, not only this bomb.
		Physics.IgnoreLayerCollision(6, 6);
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

		GameObject.Find("Bomb Sound").GetComponent<AudioSource>().Play();

		player = GameObject.Find("Player");
		if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3f && Vector3.Distance(player.transform.position, transform.position) < 4f)
		{
			if (PlayerHealth.MOABHealth <= 0)
			{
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

		for (int i = 0; i < 8; i++)
		{
			GameObject newBomb = Instantiate(smolBomb, transform.position, Quaternion.identity);
			// Only x and z are random; adding Vector3.up before normalizing sets the launch angle.
			// Example: (10, 0, -10) becomes (10, 1, -10), which at speed 30 is about (21.2, 2.1,
			// -21.2), a flat throw; (0.5, 0, 0.5) gives a steep one.
			Vector3 newVelocity = new Vector3(Random.Range(-10f, 10f), 0, Random.Range(-10f, 10f));

			newBomb.GetComponent<Rigidbody>().velocity = (Vector3.up + newVelocity).normalized * 30f;
		}

		Destroy(gameObject);
	}


	void OnTriggerEnter(Collider collider)
	{

		//multiplayer variation of the collision code

		if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<Photon.Pun.PhotonView>().IsMine)
		{
			Instantiate(explosion, transform.position, Quaternion.identity);
			GameObject.Find("Bomb Sound").GetComponent<AudioSource>().Play();

			player = GameObject.Find("Player");
			if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3f && Vector3.Distance(player.transform.position, transform.position) < 4f)
			{
				// Health is only touched while MOABHealth is 0 or less, and is skipped when it
				// equals 6 or 7.
				if (PlayerHealth.MOABHealth <= 0)
				{
					if (PlayerHealth.FortificationHealth > 0)
						PlayerHealth.FortificationHealth -= RoundController.TowerDamage;
					else if (PlayerHealth.Health != 6 && PlayerHealth.Health != 7)
					{
						PlayerHealth.Health -= RoundController.TowerDamage;
						GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
						GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
					}
				}
				else	//if moab is large
				{
					if (PlayerHealth.FortificationHealth > 0)
						PlayerHealth.FortificationHealth -= RoundController.TowerDamage;
					else
						PlayerHealth.MOABHealth -= RoundController.TowerDamage;
				}
			}
		}

		// This runs outside the ownership check, so every client scatters its own small bombs.
		for (int i = 0; i < 8; i++)
		{
			GameObject newBomb = Instantiate(smolBomb, transform.position, Quaternion.identity);
			Vector3 newVelocity = new Vector3(Random.Range(-10f, 10f), 0, Random.Range(-10f, 10f));

			newBomb.GetComponent<Rigidbody>().velocity = (Vector3.up + newVelocity).normalized * 30f;
		}

		Destroy(gameObject);
	}
}
