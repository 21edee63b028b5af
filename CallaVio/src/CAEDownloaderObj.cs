/*
 * On awake, stores this component in CAEDownloaderMgr and creates one download pool per name,
 * using the channel count at the same index.
 */
using UnityEngine;
using CallaVio.UniCAE.Web;

public class CAEDownloaderObj : MonoBehaviour
{
    public string[] pools;
    public int[] channels;

    void Awake()
    {
        // A length mismatch returns before monoObj is set, so no pools are created.
        if (pools.Length != channels.Length)
        {
            Debug.LogError("pools.Length != channels.Length");
            return;
        }

        CAEDownloaderMgr.monoObj = this;

        for (int i = 0; i < pools.Length; i++)
        {
            string poolName = pools[i];

            // An empty name is skipped, but its channel entry stays paired by index, so later
            // pools still get their own counts.
            if (string.IsNullOrEmpty(poolName))
            {
                Debug.LogError("need a pool name");
                continue;
            }

            CAEDownloaderMgr.CreatePool(poolName, channels[i]);
        }
    }

    // Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
