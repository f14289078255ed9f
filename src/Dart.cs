/*
 * Points along its velocity, disappears after ten seconds, and damages the player when it strikes
 * the balloon or a MOAB-class collider away from StartPoint. Contacts with other dart clones are
 * ignored entirely, so darts pass through each other. In the trigger path, a client that is
 * neither in singleplayer nor the owner of the Player destroys the dart without damage.
 * FortificationHealth absorbs hits there before Health or MOABHealth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dart : MonoBehaviour
{
	private GameObject player;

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
		//missile behaviour for single player (note that hitboxes are small, so I'm surprised if anyone registers a hit)

		if (collision.collider.name != "dart(Clone)")
		{
			if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3f)
			{
				if (collision.collider.name == "balloon")
				{
					player = GameObject.Find("Player");
					PlayerHealth.Health -= RoundController.TowerDamage;
					GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
					GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
				}

				if (collision.collider.name == "moab" || collision.collider.name == "bfb")
				{
					PlayerHealth.MOABHealth -= RoundController.TowerDamage;
				}
			}

			// Any other collider ends the dart, whether or not it dealt damage, so one dart deals
			// at most one hit.
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider collider)
	{

		//multiplayer variation of the collision code

		if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer" || GameObject.Find("Player").GetComponent<Photon.Pun.PhotonView>().IsMine)
		{
			if (collider.name != "dart(Clone)")
			{
				if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3f)
				{
					if (collider.name == "balloon")
					{
						// Fortification takes the whole hit and may go below zero; the excess is
						// not carried over, e.g. 1 fortification against damage 3 leaves -2 and
						// Health unchanged.
						if (PlayerHealth.FortificationHealth > 0)
							PlayerHealth.FortificationHealth -= RoundController.TowerDamage;
						else
						{
							player = GameObject.Find("Player");
							PlayerHealth.Health -= RoundController.TowerDamage;
							GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
							GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
						}
					}

					// Unlike OnCollisionEnter, this check also counts zomg.
					if (collider.name == "moab" || collider.name == "bfb" || collider.name == "zomg")
					{
						if (PlayerHealth.FortificationHealth > 0)
							PlayerHealth.FortificationHealth -= RoundController.TowerDamage;
						else
							PlayerHealth.MOABHealth -= RoundController.TowerDamage;
					}
				}

				Destroy(gameObject);
			}
		}
		else
			Destroy(gameObject);
	}
}
