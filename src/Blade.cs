using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blade : MonoBehaviour
{
	private GameObject player;

	// Start is called before the first frame update
	void Start()
	{
		Physics.IgnoreLayerCollision(6, 6);
		StartCoroutine(destroyAfterTime());
	}

	// Update is called once per frame
	void Update()
	{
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
					PlayerHealth.Health -= RoundController.TowerDamage * 15;
					GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
					GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
				}

				if (collision.collider.name == "moab" || collision.collider.name == "bfb" || collision.collider.name == "zomg")
				{
					PlayerHealth.MOABHealth -= RoundController.TowerDamage * 15;
				}
			}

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
				if (Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("StartPoint").transform.position) > 3f)	//Ensures that the spawning area is safe, protects lives of players.
				{
					if (collider.name == "balloon")
					{
						player = GameObject.Find("Player");
						if (PlayerHealth.FortificationHealth > 0)
							PlayerHealth.FortificationHealth -= RoundController.TowerDamage * 15;
						else
						{
							PlayerHealth.Health -= RoundController.TowerDamage * 15;
							GameObject.Find("BalloonPop").GetComponent<ParticleSystem>().Play();
							GameObject.Find("Pop Sound").GetComponent<AudioSource>().Play();
						}
					}

					if (collider.name == "moab" || collider.name == "bfb" || collider.name == "zomg")
						if (PlayerHealth.FortificationHealth > 0)
							PlayerHealth.FortificationHealth -= RoundController.TowerDamage;
						else
							PlayerHealth.MOABHealth -= RoundController.TowerDamage * 15;
				}

				Destroy(gameObject);
			}
		}
		else
			Destroy(gameObject);
	}
}
