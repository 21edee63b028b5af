/*
 * Registers each configured cache domain and gives it an NUR strategy, whose maxCount comes from
 * the entry at the same index in maxCount.
 */
using UnityEngine;
using CallaVio.UniCAE.Storage;

public class CAECacheNURObj : MonoBehaviour
{
    public string[] domains;
    public int[] maxCount;

    void Awake()
    {
        // The two arrays are paired by index, so unequal lengths stop the method before any domain
        // is registered.
        if (domains.Length != maxCount.Length)
        {
            Debug.LogError("ERROR | CAECacheNURObj - domains.Length != maxCount.Length");
            return;
        }

        for (int i = 0; i < domains.Length; i++)
        {
            string tempDomain = domains[i];
            CAECache.AddDomain(tempDomain);

            CacheStrategyNUR cache = CAECache.UseStrategy(tempDomain, CAECache.Strategy.NUR) as CacheStrategyNUR;
            cache.maxCount = maxCount[i];
        }
    }
}
