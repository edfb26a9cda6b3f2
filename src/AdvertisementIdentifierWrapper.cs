/*
 * Gets the current Unity activity and the Android plugin's singleton, then asks the plugin to
 * generate the advertising ID. It passes the activity and the given game object name, and returns
 * the plugin's boolean answer.
 */
using UnityEngine;

public class AdvertisementIdentifierWrapper  {

	private static AndroidJavaObject activityContext;
	private static AndroidJavaObject _plugin;
	public static bool init(string gameObjectName) {

		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			activityContext = up.GetStatic<AndroidJavaObject>("currentActivity");
		}
		using (var pluginClass = new AndroidJavaClass("com.consoliads.sdk.deviceid.AdvertisingIDUnityWrapper")) {
			_plugin = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
		}

		// Both static fields are overwritten on every call before this call reads them.
		return _plugin.Call<bool> ("generateAdvertisingId",activityContext,gameObjectName);
	}
		
}
