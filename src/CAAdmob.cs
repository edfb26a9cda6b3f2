/*
 * Holds the shared AdMob setup in a lazily created singleton. It initializes the Mobile Ads SDK
 * only once, stores the consent flag, and builds ad requests that carry the child-directed tag and
 * an extra that depends on consent.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class CAAdmob
{
	private bool isInitialized;
	private static CAAdmob _instance;
	private bool userConsent = true;

	public static CAAdmob Instance
	{
		get{
			if (_instance == null) {
				_instance = new CAAdmob ();
			}
			return _instance;
		}
	}


	public  void initialize(string appID)
	{
		if(isInitialized==false)
		{
			GoogleMobileAds.Api.MobileAds.Initialize(appID);
			isInitialized=true;
		}     
	}
	public void setUserConsent(bool consent)
	{
		userConsent = consent;
	}

	public AdRequest createAdRequest()
	{
		if (userConsent) {
			return new AdRequest.Builder ().TagForChildDirectedTreatment (ConsoliAds.Instance.ChildDirected).AddExtra ("color_bg", "9B30FF").Build ();
		} 
		// Without consent the request carries npa set to 1, which AdMob reads as a request for
		// non-personalized ads.
		return new AdRequest.Builder ().TagForChildDirectedTreatment (ConsoliAds.Instance.ChildDirected).AddExtra ("npa", "1").Build ();
	}


}
