/*
 * Spawns decorative bees every 0.3 seconds while fewer than maxNum are alive, each on a random
 * path under beePathParents. Each bee receives BeeDestroyed as its callback, which frees a slot
 * when the bee finishes. The hive object stays hidden until RollBeeHive is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayBeeSpawner : MonoBehaviour
{
    public Transform beePathParents;
    public GameObject beeHiveObject;
    public GameObject beePrefab;
    private int maxNum = 40; 

    int currentNum;

    IEnumerator spawnCoroutine;

    void Start()
    {
    }

    private void Awake()
    {
        beeHiveObject.SetActive(false);
        spawnCoroutine = SpawnCoroutine();
    }

    public void RollBeeHive()
    {
        beeHiveObject.SetActive(true);
    }

    public void Start_BeeSpawn() => StartCoroutine(spawnCoroutine);

    public void Stop_BeeSpawn() => StopCoroutine(spawnCoroutine);

    IEnumerator SpawnCoroutine() 
    {
        while (true)
        {

            if (currentNum<maxNum)
            {
                SpawnBee();    
                currentNum++;
            }
            
            yield return new WaitForSeconds(0.3f);

        }
    }

    void SpawnBee()
    {
        Transform path = beePathParents.GetChild(Random.Range(0, beePathParents.childCount));
        GameObject bee = Instantiate(beePrefab, path.GetChild(0).position, Quaternion.identity);
        Transform[] beePath = new Transform[path.childCount];
        for (int i = 0; i < path.childCount; i++)
        {
            beePath[i] = path.GetChild(i);
        }

        // The bee heads left unless its second waypoint lies to the right of its first in local x,
        // so a path needs at least two waypoints.
        bool headingLeft = (path.GetChild(1).localPosition.x - path.GetChild(0).localPosition.x)> 0 ? false : true;

        // Flight time equals the waypoint count, so a five-point path takes five seconds.
        bee.GetComponent<DisplayBeeController>().Set(transform, beePath, beePath.Length, headingLeft, BeeDestroyed);
    }

    public void BeeDestroyed()
    {
        currentNum--;
    }

}
