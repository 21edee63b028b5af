/*
 * Registers every name in domains with CAECache when the component awakes, in array order.
 */
using UnityEngine;
using CallaVio.UniCAE.Storage;

public class CAECacheObj : MonoBehaviour
{
    public string[] domains;

    void Awake()
    {
        foreach (string tempDomain in domains)
        {
            CAECache.AddDomain(tempDomain);
        }
    }
}
