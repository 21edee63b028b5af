/*
 * Reads analytics settings from a JSON text asset when the component starts, passes them to
 * CAEAnalytics, and only then initializes it. A missing asset logs an error and skips both steps.
 */
using UnityEngine;
using CallaVio.UniCAE.Analytics;
using LitJson;

public class CAEAnalyticsObj : MonoBehaviour
{
    public TextAsset setting;

	// Use this for initialization
	void Start ()
    {
        if (null == setting)
        {
            Debug.LogError("Analytics's settings has error");
            return;
        }

        string content = setting.text;
        CAEAnalyticsSettings result = JsonMapper.ToObject<CAEAnalyticsSettings>(content);

        // Settings go in before Initialize, so the backend already holds them when it starts.
        CAEAnalytics.UseSettings(result);
        CAEAnalytics.Initialize();
	}

    void Dispose()
    {
        CAEAnalytics.Release();
    }
}
