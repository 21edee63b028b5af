/*
 * Logs Unity's Awake and Start calls once each, and logs Update on every frame.
 */
using UnityEngine;

public class Empty : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("Awake");
    }

    void Start()
    {
        Debug.Log("Start");
    }

    void Update()
    {
        Debug.Log("Update");
    }

}
