/*
 * Unity component whose empty Start and Update do nothing.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
