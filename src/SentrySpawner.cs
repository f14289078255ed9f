/*
 * Places copies of the Sentry prefab at random spots around this object, with one batch of
 * attempts every five seconds, and removes the oldest one every 45 seconds. Update runs both
 * timers and passes each candidate point through checkIfSentryLocationGood. Accepted sentries are
 * kept in Sentries in creation order and parented under the Towers object. In multiplayer, the
 * child count of Towers also seeds the random generator.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;

public class SentrySpawner : MonoBehaviour
{
    public GameObject Sentry;
    public int SentryLimit;
    /// <summary>
    /// New sentries are appended and deletions take index 0, so the list works as an oldest-first
    /// queue.
    /// </summary>
    List<GameObject> Sentries;
    float lastSpawnedSentryTime;
    float timeBetweenSentrySpawns = 5f;
    float lastDeletedSentryTime;
    float timeBetweenSentryDeletes = 45f;
    float sentrySpawnRange = 10f;
    Transform towersRoot;
    float zRandomLocation;
    float xRandomLocation;
    Vector3 RandomLocation;
    /// <summary>
    /// Counted as a float and reset to zero after each batch, which caps a batch at 30 candidate
    /// points.
    /// </summary>
    float spawnAttempts;
    bool successfullySpawnedSentry;
    void Start()
    {
        towersRoot = GameObject.Find("Towers").transform;
        Sentries = new List<GameObject>();
    }
    void Update()
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            // Reseeding every frame from the tower count means two game instances that see the
            // same number of Towers children draw the same positions.
            Random.seed = towersRoot.childCount;
        }

        if ((Time.time - lastSpawnedSentryTime > timeBetweenSentrySpawns))
        {
            successfullySpawnedSentry = false;
            // Stops at the first good spot, at SentryLimit, or after 30 misses, so a crowded or
            // blocked area cannot keep the loop running.
            while (!successfullySpawnedSentry && Sentries.Count < SentryLimit && spawnAttempts < 30f)
            {
                spawnAttempts++;
                zRandomLocation = Random.Range(-sentrySpawnRange, sentrySpawnRange);
                xRandomLocation = Random.Range(-sentrySpawnRange, sentrySpawnRange);
                // Example: with this object at (4, 0, 2) and draws x = 3, z = -5, the candidate is
                // (7, 0.5, -3), half a unit above the spawner.
                Vector3 SentryPosition = new Vector3(transform.position.x + xRandomLocation, transform.position.y + 0.5f, transform.position.z + zRandomLocation);

                if (checkIfSentryLocationGood(SentryPosition))
                {
                    GameObject newSentry = Instantiate(Sentry, SentryPosition, Quaternion.identity);
                    newSentry.GetComponent<Sentry>().engineerOwner = this.gameObject;
                    Sentries.Add(newSentry);
                    newSentry.transform.parent = GameObject.Find("Towers").transform;
                    lastSpawnedSentryTime = Time.time;
                    successfullySpawnedSentry = true;
                }
            }
            spawnAttempts = 0f;
            // Set even when every attempt failed, so the next batch waits another five seconds
            // instead of retrying on the next frame.
            lastSpawnedSentryTime = Time.time;
        }
        if ((Time.time - lastDeletedSentryTime > timeBetweenSentryDeletes) && Sentries.Count > 0)
        {
            lastDeletedSentryTime = Time.time;
            GameObject sentryToDestroy = Sentries[0];
            Sentries.RemoveAt(0);
            Destroy(sentryToDestroy);
        }
    }

    /// <summary>
    /// Accepts a point only if it lies outside the collider bounds of every MonkeyBoundaries child,
    /// at least 2 units from every Towers child, and inside the bounds of at least one
    /// TerrainBoundaries child. The checks run in that order, and the first failure returns false.
    /// </summary>
    private bool checkIfSentryLocationGood(Vector3 location)
    {
        foreach (Transform thisMonkeyBoundary in GameObject.Find("MonkeyBoundaries").transform)
        {
            // Bounds are axis-aligned boxes, so a rotated collider rejects the whole box around
            // its shape.
            Bounds thisBoundsMonkeyBoundary = thisMonkeyBoundary.gameObject.GetComponent<Collider>().bounds;
            if (thisBoundsMonkeyBoundary.Contains(location))
            {
                return false;
            }
        }

        foreach (Transform currentTransform in GameObject.Find("Towers").transform)
        {
            //tower too close check
            if (Vector3.Distance(currentTransform.position, location) < 2f)
            {
                return false;
            }
        }

        foreach (Transform currentTransform in GameObject.Find("TerrainBoundaries").transform)
        {
            Bounds thisBoundsTerrain = currentTransform.gameObject.GetComponent<Collider>().bounds;
            if (thisBoundsTerrain.Contains(location))
            {
                return true;
            }
        }
        // No terrain area contains the point, or there are no terrain children, so the point is
        // rejected.
        return false;
    }
}
