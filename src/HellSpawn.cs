/*
 * Spawns the hellSpawn prefab at spawnPos one at a time, waiting a random 0.3 to 1.5 seconds
 * between spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HellSpawn : MonoBehaviour {

    public GameObject spawnPos;
    public GameObject hellSpawn;

    private int spawnCount;


    void Start () {

        ALLHELLBREAKSLOOSE();

    }
    IEnumerator SpawnAndWait()
    {

        Object.Instantiate(hellSpawn, spawnPos.transform.position, Quaternion.identity);
        spawnCount++;
        float t = Random.Range(0.3f, 1.5f);

        yield return new WaitForSeconds(t);

        ALLHELLBREAKSLOOSE();

    }
    void ALLHELLBREAKSLOOSE()
    {
        // Checked before each spawn, so 67 objects are made (counts 0 through 66), then RewardHell
        // runs once.
        if (spawnCount > 66)
        {
            RewardHell();
        }
        else
        {
            StartCoroutine(SpawnAndWait());
        }
    }
    void RewardHell()
    {
    }
}
