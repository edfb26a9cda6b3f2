/*
 * Serializable interstitial mediation settings: an ordered network list, a failover defaulting to
 * EMPTY, a skipFirst flag and a counter.
 */
using UnityEngine.SceneManagement;


[System.Serializable]
public class CAInterstitialMediationDetails
{
    public bool skipFirst;
    public AdNetworkNameInterstitial[] networkList;
    public AdNetworkNameInterstitial failOver = AdNetworkNameInterstitial.EMPTY;
    private int count;
    private bool isFirst = true;

    public bool IsFirst
    {
        get
        {
            // Reading clears the flag, so only the first read returns true.
            bool curState = isFirst;
            isFirst = false;
            return curState;
        }
    }

    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
        }
    }
}
