/*
 * Sends the lookup for one scene and ad format and reports the outcome to RTBManager.
 * SendPostRequest starts a coroutine on ConsoliAds. The coroutine builds a JSON body, compresses
 * it, and passes it to the NetworkLayer object found in the scene. It waits about three seconds
 * for the reply, unzips it when the headers say so, saves any session token, and turns the reply
 * into a CAScene with the ordered network list for the requested format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

public class RTBNetworkManager
{
    private static RTBNetworkManager _instance;

    public static RTBNetworkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RTBNetworkManager();
            }
            return _instance;
        }
    }



    public void SendPostRequest(AdFormat requestedAdType,int sceneIndex,PlaceholderName sceneID)
    {
		// Coroutines need a MonoBehaviour host, and the ConsoliAds instance serves as that host.
		ConsoliAds.Instance.StartCoroutine(getAdNetworksListFromAPI(requestedAdType,sceneIndex,sceneID));
    }


    private WWW NetworkCall(int url ,string strJson)
    {
        // The scene is searched for a NetworkLayer on every call. If none is found, null is
        // returned and the coroutine reports failure.
        NetworkLayer NetworkObject = UnityEngine.Object.FindObjectOfType<NetworkLayer>();
        if (NetworkObject != null)
        {
            return NetworkObject.syncWithServer(url, strJson);
        }
        return null;
    }

	IEnumerator  getAdNetworksListFromAPI(AdFormat requestedAdType,int sceneIndex,PlaceholderName sceneID) 
    {
		JSONClass objDataObject = new JSONClass ();

		objDataObject.Add ("package", ConsoliAds.Instance.bundleIdentifier.ToString());
		objDataObject.Add ("sdkVersion", CAConstants.sdkVersionID);
        // The region comes from PlayerPrefs and is an empty string if it was never saved.
        objDataObject["region"] = PlayerPrefs.GetString("ConsoliAds_Region", string.Empty);
		// The store, scene and ad type are sent as their integer enum values.
		objDataObject ["store"].AsInt = (int)(ConsoliAds.Instance.platform);
		objDataObject ["sceneID"].AsInt = (int)(sceneID);
		objDataObject ["adType"].AsInt = (int)(requestedAdType);

		string strJson = CAAdnetworkUtils.CompressJson (objDataObject.ToString());

		WWW www = NetworkCall(3, strJson);
		if (www == null) {
			RTBManager.Instance.onRequestFailed (requestedAdType, sceneIndex);
			yield break;
		}

		// The timeout adds up frame time. At 60 fps, elapsedTime passes 3 after about 181 frames,
		// because the check runs before each addition, so the real limit is a little over three
		// seconds.
		float elapsedTime = 0.0f;
		float timeout = 3f;
		bool isResponseTimedOut = false;
		while (!www.isDone) {
			if (elapsedTime > timeout) {
				isResponseTimedOut = true;
				break;
			}
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		if (isResponseTimedOut || !string.IsNullOrEmpty(www.error)) {
			CALogManager.Instance.Log (CALogManager.LogType.DEV, GetType ().Name, "RTB API Response Timed Out...", www.error);
			RTBManager.Instance.onRequestFailed (requestedAdType, sceneIndex);
			//abort the request 
			www.Dispose();
		} else {
			string responseString = getResponseString(www);

			JSONNode responseResult = JSONNode.Parse(responseString);
			// Success needs a message field whose text contains "completed"; any other response
			// counts as a failure.
			if(responseResult!=null && responseResult["message"]!=null && responseResult["message"].ToString().Contains("completed"))
			{
				if(responseResult["sessionToken"]!=null)
				{
					// The token is saved in PlayerPrefs under sessionToken and replaces any
					// earlier value.
					PlayerPrefs.SetString("sessionToken",(string)responseResult["sessionToken"]);
				}
				RTBManager.Instance.onRequestSucceedWithScene (requestedAdType, sceneIndex,convertResponseToScene(responseResult,requestedAdType));
			}
			else{
				RTBManager.Instance.onRequestFailed (requestedAdType, sceneIndex);
			}
			www.Dispose();
			yield break;
		}
    }
	private string getResponseString(WWW www)
	{
		string responseString = null;
		// The encoding header is looked up in two spellings. If neither is present, the value
		// becomes an empty string, so the comparison below always has a string to test.
		Dictionary<string,string> dict = www.responseHeaders;

		if (dict.ContainsKey("Content-Encoding"))
		{
			responseString= dict["Content-Encoding"];
		}
		else if(dict.ContainsKey("CONTENT-ENCODING"))
		{
			responseString=dict["CONTENT-ENCODING"];
		}
		responseString = (responseString ?? string.Empty).ToLower();
		// Only gzip or "binary/octet stream" bodies are unzipped. A failed unzip is logged and
		// returns an empty string for the caller to parse.
		if(responseString.Equals("gzip")||responseString.Equals("binary/octet stream"))
		{
			string tempJson=string.Empty;
			try
			{
				tempJson =  CAAdnetworkUtils.UnZip(www.text);
			}
			catch (Exception e)
			{
                tempJson = string.Empty;
                CALogManager.Instance.Log (CALogManager.LogType.INFO,this.GetType().Name,System.Reflection.MethodBase.GetCurrentMethod().Name,"Uncompression gave error..."+e.Message);
			}
			return tempJson;
		}
		else
		{
			return www.text;
		}
	}
	
	private CAScene convertResponseToScene(JSONNode response,AdFormat requestedAdType)
	{
		CALogManager.Instance.Log (CALogManager.LogType.DEV, GetType ().Name, "convertResponseToScene","Response  : "+response.ToString());
		CAScene scene = null;
		// The message is checked again here, so a response without "completed" returns null.
		if(response["message"]!=null && response["message"].ToString().Contains("completed"))
		{
			scene = new CAScene ();

			if(requestedAdType == AdFormat.INTERSTITIAL)
			{
				scene.interstitialAndVideoDetails = new CAInterstitialMediationDetails ();
				// Only the first sequence is read. Each entry's adID integer is cast to the
				// network enum and kept in server order, so adIDs 5 then 2 give a two-entry list
				// in that order.
				scene.interstitialAndVideoDetails.networkList = new AdNetworkNameInterstitial[response["sequences"][0]["interstitialAndVideo"].Count];
				for (int i = 0; i < response["sequences"][0]["interstitialAndVideo"].Count; ++i) 
				{
					scene.interstitialAndVideoDetails.networkList [i] = (AdNetworkNameInterstitial)response ["sequences"] [0] ["interstitialAndVideo"] [i] ["adID"].AsInt;
				}
			}
			else if(requestedAdType == AdFormat.REWARDED)
			{
				// The rewarded case is mapped the same way and fills only rewardedVideoDetails,
				// leaving the interstitial details unset.
				scene.rewardedVideoDetails = new CARewardedVideoMediationDetails ();
				scene.rewardedVideoDetails.networkList = new AdNetworkNameRewardedVideo[response["sequences"][0]["rewardedVideo"].Count];
				for (int i = 0; i < response["sequences"][0]["rewardedVideo"].Count; ++i) 
				{
					scene.rewardedVideoDetails.networkList [i] = (AdNetworkNameRewardedVideo)response ["sequences"] [0] ["rewardedVideo"] [i] ["adID"].AsInt;
				}
			}
		}
		return scene;
	}
}
