/*
 * Shared constants and static lookups: cache file names, the platform as a string, a device
 * identifier, and screen size measured as if portrait.
 */
using System;
using UnityEngine;
using CallaVio.UniCAE.Util;

public static class ATVConst {
	public const Int32 versioncode = 3;
	public const string NewShowListFile = "NewShowList.fl";
	public const string RcmdShowListFile = "RcmdShowList.fl";
	public const string ShowCacheFile = "ShowCache.fl";
	
	/// <summary>
	/// While no "uuid" key is stored, each read returns a new random GUID; this getter never writes
	/// one, so reads differ until the key exists.
	/// </summary>
	public static String UUID {
		get {
			if(PlayerPrefs.HasKey("uuid")) {
				return PlayerPrefs.GetString("uuid");
			} else {
				return System.Guid.NewGuid().ToString();
			}
		}
	}
	
	public static String PlatformName {
		get {
			if(Application.platform == RuntimePlatform.Android) {
				return "android";
			} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				return "ios";
			} else {
				return "unknow";
			}
		}
	}
	
	public const ScreenOrientation Landscapes = ScreenOrientation.LandscapeLeft;
	public const ScreenOrientation Portrait = ScreenOrientation.Portrait;

	/// <summary>
	/// Short side as width and long side as height, so a 1920x1080 landscape screen gives 1080 and
	/// 1920; both are read once, when the class is first used.
	/// </summary>
	public static Int32 RealWidth = Mathf.Min(Screen.height, Screen.width);
	public static Int32 RealHeight = Mathf.Max(Screen.height, Screen.width);
	
	public static class PlayShow
	{
		public const String obj = "playshow_obj";
	}
}
