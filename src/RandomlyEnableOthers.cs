/*
 * In Awake, when enabled_function is set, deactivates each child independently with 76% odds:
 * Random.Range(0, 100) gives 0 to 99, and only 76 to 99 keep a child active.
 */
using UnityEngine;
using DG.Tweening;

public class RandomlyEnableOthers : MonoBehaviour
{
    public bool enabled_function;

    private void Awake()
    {
        if(enabled_function)
            for (int i = 0; i < transform.childCount; i++)
            {
                int random = Random.Range(0, 100) > 75 ? 0 : 1;
                if (random == 1) transform.GetChild(i).gameObject.SetActive(false);
            }
    }
}
