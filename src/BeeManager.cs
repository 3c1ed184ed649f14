/*
 * Spawns bees at a repeating, slightly randomized interval, each on a path picked at random from
 * the children of beePathParents. Start_spawnBees reads the level's spawn time and speed from
 * InventContestManager and then runs the spawn loop, which Stop_spawnBees halts. Both methods
 * share the one enumerator built in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeeManager : MonoBehaviour
{
    public static BeeManager instance = null;

    public Transform beePathParents; 
    public GameObject beePrefab;
    public Transform target;

    private float spawnTime;
    private float beeSpeed;
    private int currentBeeNum;     
    
    private IEnumerator spawnCoroutine;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        else if (instance != this)
        {
            Destroy(this);
        }

        spawnCoroutine = SpawnCoroutine();
    }


    /// <summary>
    /// The level settings are read before the loop starts, and the loop reads spawnTime on every
    /// pass, so the values from the latest call apply.
    /// </summary>
    public void Start_spawnBees()
    {
        spawnTime = InventContestManager.instance.GetCurrentLevelBeeSpawnTime();
        beeSpeed = InventContestManager.instance.GetCurrentLevelBeeSpeed();

        StartCoroutine(spawnCoroutine);
    }

    public void Stop_spawnBees()
    {
        StopCoroutine(spawnCoroutine);
    }
    
    IEnumerator SpawnCoroutine()
    {
        while (true)
        {
            SpawnBee();
            // With spawnTime 1.5 the wait falls between 1.4 and 1.6 seconds.
            float randomWait = Random.Range(-0.1f, 0.1f);
            yield return new WaitForSeconds(spawnTime + randomWait);
        }
    }

    void SpawnBee() {
        Transform path = beePathParents.GetChild(Random.Range(0, beePathParents.childCount));
        GameObject bee = Instantiate(beePrefab, path.GetChild(0).position, Quaternion.identity);
        Transform[] beePath = new Transform[path.childCount];
        for(int i = 0; i < path.childCount; i++)
        {
            beePath[i] = path.GetChild(i);
        }
        bool headingLeft = path.GetChild(0).position.x > 0 ? true : false;
        // Only the first two bees spawned by this manager (counts 0 and 1) get true.
        bool isOriginalSpeed = currentBeeNum < 2 ? true : false;
        bee.GetComponent<BeeController>().Set(target, beePath, 3.0f * beeSpeed, 0.5f * beeSpeed, headingLeft, isOriginalSpeed);
        currentBeeNum++;
    }
    
}
