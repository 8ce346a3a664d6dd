/*
 * Counts down each frame. When the timer reaches zero, it spawns a random enemy prefab at a random
 * spot and restarts the timer from startTimeBetweenSpawns.
 */
using System;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject[] enemies;
    public Transform[] spawnSpots;

    private float timeBetweenSpawns;
    public float startTimeBetweenSpawns;

    private void Update()
    {
        if(timeBetweenSpawns <= 0)
        {
            // The integer overload of Range excludes its maximum, so indices stay within
            // 0..Length-1.
            int spotNum = UnityEngine.Random.Range(0, spawnSpots.Length);
            int enemyNum = UnityEngine.Random.Range(0, enemies.Length);
            Instantiate(enemies[enemyNum], spawnSpots[spotNum].position, Quaternion.identity);
            timeBetweenSpawns = startTimeBetweenSpawns;
        }
        else
        {
            timeBetweenSpawns -= Time.deltaTime;
        }
    }
}
