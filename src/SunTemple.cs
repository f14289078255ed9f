/*
 * Aims a tower at a one-second-ahead estimate of the object named "balloon" and, every fireRate
 * seconds, launches three projectiles: one at the estimate and two fanned to either side. The
 * estimate is refreshed in Update. The ShootWait coroutine started in Start uses it whenever its
 * timer expires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SunTemple : MonoBehaviour
{ 
    public LayerMask balloonMask;
    public float range;
    public GameObject projectile;
    public Transform firePoint;
    public float projectileSpeed;
    public GameObject balloon;
    public float RotationSpeed;
    public float fireRate;
    Vector3 previousPosition;
    Vector3 bloonPrediction;


    // Start is called before the first frame update
    void Start()
    {
        balloon = GameObject.Find("balloon");
        // Layer 6 objects stop colliding with each other anywhere in the scene, not only for this
        // tower.
        Physics.IgnoreLayerCollision(6, 6);
        StartCoroutine(ShootWait());
    }

    // Update is called once per frame
    void Update()
    {
        // Paused (time scale 0): there is no motion to measure, and dividing by zero would spoil the aim.
        if (Time.deltaTime == 0) return;
        // This frame's turn uses last frame's estimate; the new one is computed afterwards.
        Quaternion lookRotation = Quaternion.LookRotation((bloonPrediction - this.transform.position).normalized);
        // Dropping the x and z parts leaves only a turn about the vertical axis.
        lookRotation.x = 0;
        lookRotation.z = 0;
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, Time.deltaTime * RotationSpeed);
        // Velocity in units per second. Example: 0.3 units in 0.05 s is 6 units per second, so the
        // estimate sits 6 units along the path.
        Vector3 speed = (balloon.transform.position - previousPosition) / Time.deltaTime;
        bloonPrediction = balloon.transform.position + speed;
        previousPosition = balloon.transform.position;
    }

    IEnumerator ShootWait()
    {
        while (true)
        {
            // Measured in scaled time, so no shots are fired while the time scale is 0.
            yield return new WaitForSeconds(fireRate);
            ShootDarts();
        }
    }
    void ShootDarts()
    {
        // Spawned at firePoint's pose, then unparented so later tower turns don't drag it along.
        GameObject projectileObj = Instantiate(projectile, firePoint);
        projectileObj.transform.SetParent(null);
        projectileObj.GetComponent<Rigidbody>().velocity = (bloonPrediction - firePoint.position).normalized * projectileSpeed;
        GameObject projectileObj2 = Instantiate(projectile, firePoint);
        projectileObj2.transform.SetParent(null);
        // The side offset is perpendicular to the tower-to-balloon line and a sixth of its length.
        // At 18 units the two outer projectiles aim 3 units left and right of the estimate.
        projectileObj2.GetComponent<Rigidbody>().velocity = (bloonPrediction - firePoint.position + (Vector3.Cross((balloon.transform.position - this.transform.position), Vector3.up) / 6)).normalized * projectileSpeed;
        GameObject projectileObj3 = Instantiate(projectile, firePoint);
        projectileObj3.transform.SetParent(null);
        projectileObj3.GetComponent<Rigidbody>().velocity = (bloonPrediction - firePoint.position - (Vector3.Cross((balloon.transform.position - this.transform.position), Vector3.up) / 6)).normalized * projectileSpeed;
    }    
}
