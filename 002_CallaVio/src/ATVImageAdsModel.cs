using UnityEngine;

public class ATVImageAds
{
	/// <summary>
	/// Ad id, image url and display duration, filled from the front-ads response.
	/// </summary>
	public string id;
	public string url;
	public int duration;

}

public class ATVNativeAds
{
	public string id;
	public string url;
	public int sceneID;
	public int characterID;
}
