/*
 * Each frame, eases this object's yaw toward the main camera's yaw and keeps pitch and roll at
 * zero. rotationSpeed × deltaTime sets the fraction of the gap closed each frame.
 */
using UnityEngine;

public class MOABTurn : MonoBehaviour
{
    public float rotationSpeed;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Quaternion targetRotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }
}
