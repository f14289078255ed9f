/*
 * Tower that tracks the balloon and estimates where it will be. While the balloon is in range, it
 * turns toward that point and sets the animator's isShooting flag. ShootDart launches a three-dart
 * spread at the predicted point.
 */
using UnityEngine;

public class Lv2DartMonkey : MonoBehaviour
{
    public LayerMask balloonMask;
    public float range;
    public GameObject projectile;
    public Transform firePoint;
    public float projectileSpeed;
    public GameObject balloon;
    public float RotationSpeed;
    Vector3 previousPosition;
    Vector3 bloonPrediction;

    void Start()
    {
        balloon = GameObject.Find("balloon");
        GetComponent<Animator>().SetBool("isShooting", false);
    }

    void Update()
    {
        if (balloon == null)
        {
            // Not spawned yet, or gone with its player: look again, and hold fire while there is none.
            balloon = GameObject.Find("balloon");
            GetComponent<Animator>().SetBool("isShooting", false);
            if (balloon == null) return;
        }
        // Lerp at 0.5 gives the midpoint to the last position, so this is half the frame's
        // displacement per second. Moving 0.1 units in a 0.02 s frame gives 2.5 units, so the
        // prediction leads the balloon by half a second of its motion.
        Vector3 velocity = (balloon.transform.position - Vector3.Lerp(balloon.transform.position, previousPosition, 0.5f)) / Time.deltaTime;
        bloonPrediction = balloon.transform.position + velocity;
        previousPosition = balloon.transform.position;
        GetComponent<Animator>().SetBool("isShooting", false);
        Shoot();
    }
    void Shoot()
    {
        if(Vector3.Distance(transform.position, balloon.transform.position) < range)
        {
            Quaternion wanted = Quaternion.LookRotation((bloonPrediction - transform.position).normalized);
            // Zeroing x and z drops the pitch and roll parts, so the turn stays about the vertical
            // axis.
            wanted.x = 0;
            wanted.z = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, wanted, Time.deltaTime * RotationSpeed);
            GetComponent<Animator>().SetBool("isShooting", true);
        }
    }
    void ShootDart()
    {
        // The dart spawns at firePoint's pose and is then detached, so it no longer moves with the
        // tower.
        var projectileObj = Instantiate(projectile, firePoint);
        projectileObj.transform.SetParent(null);
        projectileObj.GetComponent<Rigidbody>().velocity = (bloonPrediction - firePoint.position).normalized * projectileSpeed;

        // The side darts add or subtract half the horizontal perpendicular to the balloon
        // direction. With the balloon 10 units away horizontally, each side dart aims 5 units to
        // one side of the predicted point.
        var projectileObjSide = Instantiate(projectile, firePoint);
        projectileObjSide.transform.SetParent(null);
        projectileObjSide.GetComponent<Rigidbody>().velocity = ((bloonPrediction - firePoint.position) + (Vector3.Cross(balloon.transform.position - transform.position, Vector3.up) / 2)).normalized * projectileSpeed;

        var projectileObjSide2 = Instantiate(projectile, firePoint);
        projectileObjSide2.transform.SetParent(null);
        projectileObjSide2.GetComponent<Rigidbody>().velocity = ((bloonPrediction - firePoint.position) - (Vector3.Cross(balloon.transform.position - transform.position, Vector3.up) / 2)).normalized * projectileSpeed;
    }
}
