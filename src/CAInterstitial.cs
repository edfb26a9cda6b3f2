/*
 * Interstitial adapter that forwards each call to CAWrapper, passing placeholders as int values,
 * so loading, availability and showing are tracked per placeholder by the wrapper.
 */
using UnityEngine;
using System.Collections;

internal class CAInterstitial : AdNetwork
{
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(GetType().Name, "initialize", string.Empty);
        // The wrapper's init is skipped while CAWrapper.sdkInitialized is true, so a repeat call
        // only restarts the profiler.
        if (!CAWrapper.sdkInitialized)
        {
            CAWrapper.init(adIDs["appID"], gameObjectName, uniqueDeviceID, userConsent);
        }
        yield return "success";
    }

    public override bool showAd()
    {
        myProfiler.Start(GetType().Name, "showAd", string.Empty);
        // The placeholder comes from the shownForPlaceholder field, not a parameter.
        return CAWrapper.showInterstitial((int)shownForPlaceholder);
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return CAWrapper.hasInterstitialForScene((int)placeholder);
    }

    public override void loadAdForScene(PlaceholderName placeholder = PlaceholderName.None)
    {
        CAWrapper.loadInterstitialForScene((int)placeholder);
    }

    public override void setUserConsent(bool userConsent)
    {
    }
}
