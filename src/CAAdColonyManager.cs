/*
 * Configures the AdColony SDK once for both the interstitial and the rewarded zone. The two
 * AdColony wrappers share it through a lazily created singleton. When configuration reports at
 * least one zone, it tells ConsoliAds that both AdColony networks are initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using AdColony;

public class CAAdColonyManager
{
	private bool isInitialized;
	private static CAAdColonyManager _instance;
	private bool userConsent = true;

	public static CAAdColonyManager Instance
	{
		get{
			if (_instance == null) {
				_instance = new CAAdColonyManager ();
			}
			return _instance;
		}
	}


	public  void initialize(string appID,string interstitialZoneID,string rewardedZoneID,bool userConsent)
	{
		// The flag is set before configuring. A second wrapper's call therefore adds no second
		// completion handler and does not configure again.
		if(isInitialized==false)
		{
			isInitialized=true;

			Ads.OnConfigurationCompleted += HandleOnConfigurationCompleted;

			AdColony.AppOptions appOptions = new AdColony.AppOptions();
			// GDPR is always marked as required, and consent is sent as the string "1" or "0".
			appOptions.GdprRequired = true;
			if (ConsoliAds.Instance.ChildDirected) {
				AdColony.UserMetadata userData = new AdColony.UserMetadata ();
				// Child-directed apps attach user metadata with an age of 10.
				userData.Age = 10;
				appOptions.Metadata = userData;
			}
			if(userConsent)
			{
				appOptions.GdprConsentString = "1";
			}
			else
			{
				appOptions.GdprConsentString = "0";
			}
			appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

			string[] zoneIds = new string[]{interstitialZoneID,rewardedZoneID};
			AdColony.Ads.Configure(appID, appOptions,zoneIds);
		}     
	}

	public void HandleOnConfigurationCompleted(List<Zone> zones_)
	{

		// A null or empty zone list reports nothing, so neither AdColony network is marked
		// initialized.
		if(zones_!=null && zones_.Count >0)
		{
			ConsoliAds.Instance.onAdNetworkInitialized (AdNetworkName.ADCOLONY,true,true);
			ConsoliAds.Instance.onAdNetworkInitialized (AdNetworkName.ADCOLONYREWARDEDVIDEO,true,false);
		}
	}
}
