/*
 * Removes itself once engineerOwner is unset or its object is destroyed.
 */
using UnityEngine;

public class Sentry : MonoBehaviour
{
    public GameObject engineerOwner;
    private void Start()
    {
    }
    void Update()
    {
        if(engineerOwner == null)
        {
            Destroy(gameObject);
        }
    }
}
