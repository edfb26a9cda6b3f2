/*
 * Tracks the state of each scene's server lookup of which ad networks to use, and hands these
 * requests to RTBManager's network layer. initialize builds one RTBScene per configured scene, in
 * the same index order. fetchAdNetworkFromAPI starts a lookup unless one is already pending for
 * that format. The network layer's success and failure callbacks update the state and notify
 * ConsoliAds.
 */
using UnityEngine;

public class RTBManager
{
	private static RTBManager _instance;
    private RTBScene[] sceneList;

	public static RTBManager Instance
	{
		get{
			if (_instance == null) {
				_instance = new RTBManager ();
			}
			return _instance;
		}
	}

	public void initialize(CAScene[] scenesArray)
	{
		// Calling this again replaces every scene with fresh Idle states, so any pending-request
		// tracking is lost.
		sceneList = new RTBScene[scenesArray.Length];
		for (int i = 0; i < scenesArray.Length; ++i) {
			sceneList [i] = new RTBScene (scenesArray [i].placeholderName);
		}
	}
	public void fetchAdNetworkFromAPI(int sceneIndex,AdFormat requestedAdType)
	{
		RTBScene scene = sceneList[sceneIndex];
		RequestState sceneState = scene.getSceneState (requestedAdType);
		// Only a Requested state blocks a new lookup. For example, two quick fetches of the
		// interstitial for scene 2 send just one request.
		if (sceneState == RequestState.Completed || sceneState == RequestState.Failed || sceneState == RequestState.Idle) {
			getRTBAdNetwork (sceneIndex,requestedAdType);
		}
	}
	public void getRTBAdNetwork(int sceneIndex,AdFormat requestedAdType)
	{
		RTBScene scene = sceneList [sceneIndex];
		// Formats other than INTERSTITIAL and REWARDED change nothing and send no request.
		switch (requestedAdType) {
		case AdFormat.INTERSTITIAL:
			scene.interstitialLoadState = RequestState.Requested;	
			RTBNetworkManager.Instance.SendPostRequest (AdFormat.INTERSTITIAL,sceneIndex ,scene.placeholderName);
			break;
		case AdFormat.REWARDED:
			scene.rewardedLoadState = RequestState.Requested;	
			RTBNetworkManager.Instance.SendPostRequest (AdFormat.REWARDED,sceneIndex ,scene.placeholderName);
			break;
		}
	}
	public void onRequestFailed(AdFormat requestedAdType,int sceneIndex)
	{
		RTBScene scene = sceneList[sceneIndex];
		// The Failed state lets the next fetch for this scene and format try again.
		switch (requestedAdType) {
		case AdFormat.INTERSTITIAL:
			scene.interstitialLoadState = RequestState.Failed;	
			ConsoliAds.Instance.onGetRTBFail (requestedAdType, sceneIndex);
			break;
		case AdFormat.REWARDED:
			scene.rewardedLoadState     = RequestState.Failed;	
			ConsoliAds.Instance.onGetRTBFail (requestedAdType, sceneIndex);
			break;
		}
	}

	public void onRequestSucceedWithScene(AdFormat requestedAdType,int sceneIndex,CAScene caScene)
	{
		RTBScene scene = sceneList[sceneIndex];
		// The server's scene goes to ConsoliAds unchanged. Completed also lets a later fetch ask
		// the server again.
		switch (requestedAdType) {
		case AdFormat.INTERSTITIAL:
			scene.interstitialLoadState = RequestState.Completed;	
			ConsoliAds.Instance.onGetRTBSuccess (requestedAdType, sceneIndex,caScene);
			break;
		case AdFormat.REWARDED:
			scene.rewardedLoadState     = RequestState.Completed;	
			ConsoliAds.Instance.onGetRTBSuccess (requestedAdType, sceneIndex,caScene);
			break;
		}
	}
}
