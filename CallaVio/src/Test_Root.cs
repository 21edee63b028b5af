/*
 * A component whose Awake, Start and Update do nothing.
 */
using UnityEngine;

public class Test_Root : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
