/*
 * Holds a scene's placeholder and separate request states for interstitial and rewarded lookups,
 * both starting Idle. Any format other than INTERSTITIAL reads the rewarded state.
 */
using UnityEngine;

public class RTBScene
{
	public PlaceholderName placeholderName;
	public RequestState interstitialLoadState = RequestState.Idle;
	public RequestState rewardedLoadState     = RequestState.Idle;

	public RTBScene(PlaceholderName p)
	{
		placeholderName = p;
	}
	public RequestState getSceneState(AdFormat requestedAdType)
	{
		if (requestedAdType == AdFormat.INTERSTITIAL) 
		{
			return interstitialLoadState;
		}
		return rewardedLoadState;
	}
}
