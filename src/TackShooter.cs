/*
 * Every fireRate seconds, fires a ring of darts, one from each child of this object except the
 * first. Each dart travels straight outward from fireOrigin through its child. Update does
 * nothing; all firing happens in the coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TackShooter : MonoBehaviour
{
    public GameObject projectile;
    public Transform fireOrigin;
    public float projectileSpeed;
    public GameObject balloon;
    float dartAngle;
    public float fireRate;


    // Start is called before the first frame update
    void Start()
    {
        balloon = GameObject.Find("balloon");
        StartCoroutine(ShootWait());
        // Layer 6 objects ignore each other scene-wide.
        Physics.IgnoreLayerCollision(6, 6);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator ShootWait()
    {
        while (true)
        {
            // Scaled time, so the ring stops firing while the game is paused.
            yield return new WaitForSeconds(fireRate);
            ShootDarts();
        }
    }
    void ShootDarts()
    {
        int i = 0;
        foreach (Transform currentChild in transform)
        {
            // The first child in hierarchy order is skipped; only later children act as launch
            // points.
            if (i > 0)
            {
                GameObject projectileObj = Instantiate(projectile, currentChild.position, Quaternion.Euler(dartAngle, 90, 0));
                projectileObj.transform.SetParent(null);
                // Subtracting 0.9 on each axis shrinks a unit-scale prefab to 0.1.
                projectileObj.transform.localScale = projectileObj.transform.localScale + new Vector3(-0.9f, -0.9f, -0.9f);
                Quaternion lookRotation = Quaternion.LookRotation(-(fireOrigin.position - projectileObj.transform.position).normalized);
                // Slerp clamps its factor to 1, so at any frame time of 5 ms or more the dart
                // takes the full outward look rotation.
                projectileObj.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, Time.deltaTime * 200);
                // Example: fireOrigin at (0, 0, 0) and a child at (0, 0, 2) give a velocity of (0,
                // 0, projectileSpeed).
                projectileObj.GetComponent<Rigidbody>().velocity = -(fireOrigin.transform.position - currentChild.position).normalized * projectileSpeed;
            }
            i++;

        }
    }
}
