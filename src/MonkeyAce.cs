/*
 * Tower that orbits Target at CircleRadius and ElevationOffset while facing its direction of
 * travel. Every fireRate seconds it fires one dart outward from each child of fireOrigin except
 * the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonkeyAce : MonoBehaviour
{

    public Transform Target;


    public float RotationSpeed = 1;
    public float CircleRadius = 10;
    public float ElevationOffset;

    private Vector3 positionOffset;
    private float angle;
    public GameObject projectile;
    public Transform fireOrigin;
    public float projectileSpeed;
    public GameObject balloon;
    private float dartAngle;
    public float fireRate;

    void Start()
    {
        positionOffset = new Vector3(0, 0, 0);
        balloon = GameObject.Find("balloon");
        StartCoroutine(ShootWait());
        // This is a global physics setting: colliders on layer 6 stop colliding with each other
        // for every object, not only this one.
        Physics.IgnoreLayerCollision(6, 6);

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
        int i = 0;

        foreach (Transform child in fireOrigin)
        {
            // The first child is skipped, and each later child's dart flies along the line from
            // fireOrigin through that child.
            if(i > 0)
            {
                GameObject dart = Instantiate(projectile, child.position, Quaternion.Euler(dartAngle, 90, 0));
                dart.transform.SetParent(null);
                Quaternion wanted = Quaternion.LookRotation(-(fireOrigin.position - dart.transform.position).normalized);
                // Slerp clamps t to 1, so any frame longer than 0.005 s (at 0.016 s, t is 3.2)
                // gives the outward rotation exactly.
                dart.transform.rotation = Quaternion.Slerp(transform.rotation, wanted, Time.deltaTime * 200);
                dart.GetComponent<Rigidbody>().velocity = -(fireOrigin.transform.position - child.position).normalized * projectileSpeed;
            }
            i++;
        }
    }

    void LateUpdate()
    {
        positionOffset.Set(Mathf.Cos(angle) * CircleRadius,
                      ElevationOffset,
                      Mathf.Sin(angle) * CircleRadius);

        transform.position = Target.position + positionOffset;

        // angle is in radians, so a RotationSpeed of 1 completes an orbit in about 6.28 seconds.
        angle += (Time.deltaTime * RotationSpeed);

        Vector3 direction = Target.position - transform.position;
        direction.y = 0;
        transform.rotation = Quaternion.LookRotation(direction);
        // Looking at the centre and then turning 90° about y points the model along the tangent,
        // in the direction angle advances.
        transform.Rotate(0, 90, 0);
    }
}
