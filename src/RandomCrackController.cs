/*
 * After a 5 s wait, spawns 64 RandomCrack prefabs loaded from Resources, one at a time. Each lands
 * 20 to 50 units above and up to 10 units to either side of this object, with a random 0.25 to 5 s
 * gap between spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RandomCrackController : MonoBehaviour
{
    private GameObject prefab;

    private IEnumerator Start()
    {
        prefab = Resources.Load("Prefabs/RandomCrack", typeof(GameObject)) as GameObject;

        yield return new WaitForSeconds(5f);

        for (int i = 0; i < 64; i++)
        {
            Instantiate(prefab, transform.position + (Vector3.up * Random.Range(20f, 50f)) + (Vector3.right * Random.Range(-10f, 10f)), Quaternion.identity);
            yield return new WaitForSeconds(Random.Range(0.25f, 5));
        }
    }
}
