using UnityEngine;

public class ArcticWind : MonoBehaviour
{
	private GameObject player;
	private float tempPlayerSpeed;
	public bool isGlue;

	void Start()
	{
		player = GameObject.Find("Player");

		tempPlayerSpeed = PlayerMove.playerSpeed / 2;
	}

	// Update is called once per frame
	void Update()
	{

	}
}
