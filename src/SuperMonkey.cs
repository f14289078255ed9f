/*
 * Turns a tower toward a predicted position of the object named "balloon" and sets the Animator's
 * isShooting flag while the balloon is within range. The flag is cleared every frame and set again
 * only by Shoot, so it stays true only while the balloon is in range. ShootDart spawns a single
 * dart aimed at the current prediction.
 */
using UnityEngine;

public class SuperMonkey : MonoBehaviour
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
        // Lerping 75% of the way back to the old position makes this 0.75 times the measured
        // velocity. Example: moving 0.2 units in 0.02 s measures 10 units per second, so the
        // prediction is 7.5 units ahead.
        Vector3 speed = (balloon.transform.position - Vector3.Lerp(balloon.transform.position, previousPosition, 0.75f)) / Time.deltaTime;
        bloonPrediction = balloon.transform.position + speed;
        previousPosition = balloon.transform.position;
        // Reset before Shoot, so leaving range turns shooting off on the same frame.
        GetComponent<Animator>().SetBool("isShooting", false);
        Shoot();
    }
    void Shoot()
    {
        float distanceToBalloon = Vector3.Distance(this.transform.position, balloon.transform.position);
        // Range is tested against the balloon's actual position, not the prediction.
        if (distanceToBalloon < range)
        {
            Quaternion lookRotation = Quaternion.LookRotation((bloonPrediction - this.transform.position).normalized);
            lookRotation.x = 0;
            lookRotation.z = 0;
            // Only yaw is kept in the target rotation, and the turn eases in at RotationSpeed per
            // second.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, Time.deltaTime * RotationSpeed);
            GetComponent<Animator>().SetBool("isShooting", true);
        }
    }
    void ShootDart()
    {
        GameObject projectileObj = Instantiate(projectile, firePoint);
        projectileObj.transform.SetParent(null);
        // Aims from firePoint at the prediction held at the moment of the call.
        projectileObj.GetComponent<Rigidbody>().velocity = (bloonPrediction - firePoint.position).normalized * projectileSpeed;
    }
}
