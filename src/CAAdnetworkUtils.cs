/*
 * Keeps per-device counters of ad requests, impressions and clicks in PlayerPrefs, keyed by
 * network, placeholder, a scene-session flag and a failover flag, and also holds a few standalone
 * helpers. Each of the three save methods increments one counter. getQueueEventStats walks every
 * AdNetworkName and PlaceholderName pair and gathers the non-zero counters into a JSON array.
 * resetQueueEventStats takes that JSON back and subtracts what it reported, while
 * resetAllQueueEventStats zeroes the counters outright. All of these depend on building exactly
 * the same key string, so the tag constants and their order act as shared state between writers
 * and readers. The remaining methods gzip and Base64-encode text, reverse a Base64 payload, and
 * check by type name which ad adapter classes can be found.
 */
using UnityEngine;
using System;
using System.Text;
using SimpleJSON;

using Unity.IO.Compression;

using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All members are static, and the class keeps no state of its own beyond what it reads and writes
/// in PlayerPrefs.
/// </summary>
public class CAAdnetworkUtils
{
	#region Capped Force
	/// <summary>
	/// Joins every key segment, so together with the tags below it forms keys such as
	/// Req_AdNetworkType_3_SceneType_2_SS_1_FO_0. Changing any of these constants leaves counters
	/// already stored under the old keys unreachable.
	/// </summary>
	private const string TAG_SEPARATOR = "_";
	private const string TAG_REQUEST = "Req";
	private const string TAG_IMPRESSION = "Imp";
	private const string TAG_CLICK = "Clk";
	private const string TAG_NETWORK_TYPE = "AdNetworkType";
	private const string TAG_SCENE_ID = "SceneType";
    private const string TAG_ISFAILOVER = "FO";
	private const string TAG_SCENE_SESSION = "SS";

	/// <summary>
	/// These are the field names of each eventStats entry. resetQueueEventStats reads the same
	/// names back, so both methods must agree on them.
	/// </summary>
	private const string JSON_ADID = "adID";
	private const string JSON_SCENE_ID = "sceneID";
	private const string JSON_REQUEST = "request";
	private const string JSON_IMPRESSION = "impression";
	private const string JSON_CLICK = "click";
    private const string JSON_FAILOVER = "failover";
	private const string JSON_SCENE_SESSION = "scenesession";

	/// <summary>
	/// Increments the request counter for this ad's network and placeholder, split by scene session
	/// and by failover. For example, networkName cast to 3, shownForPlaceholder cast to 2,
	/// isSceneSession true and isFailOver false build the key
	/// Req_AdNetworkType_3_SceneType_2_SS_1_FO_0.
	/// </summary>
	public static void saveAdNetworkRequest (AdNetwork adNetwork, bool isSceneSession) {
		string sTag =	
			TAG_REQUEST + TAG_SEPARATOR + 
			TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adNetwork.networkName + TAG_SEPARATOR +
			TAG_SCENE_ID + TAG_SEPARATOR + (int)adNetwork.shownForPlaceholder + TAG_SEPARATOR +
			TAG_SCENE_SESSION + TAG_SEPARATOR + (isSceneSession ? 1 : 0) + TAG_SEPARATOR +
			TAG_ISFAILOVER + TAG_SEPARATOR + (adNetwork.isFailOver ? 1 : 0);
		
		// A missing key reads as 0, so the first event stores 1. No PlayerPrefs.Save call is made
		// here, so writing to disk is left to PlayerPrefs itself.
		int iValue = PlayerPrefs.GetInt(sTag, 0);
		PlayerPrefs.SetInt(sTag, iValue + 1);
	}
	/// <summary>
	/// Uses the same key layout as saveAdNetworkRequest under the Imp prefix. Only the first
	/// segment differs, so the request, impression and click counts for one ad sit under parallel
	/// keys.
	/// </summary>
	public static void saveAdNetworkImpression (AdNetwork adNetwork, bool isSceneSession) {
		string sTag =
			TAG_IMPRESSION + TAG_SEPARATOR + 
			TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adNetwork.networkName + TAG_SEPARATOR +
			TAG_SCENE_ID + TAG_SEPARATOR + (int)adNetwork.shownForPlaceholder + TAG_SEPARATOR +
			TAG_SCENE_SESSION + TAG_SEPARATOR + (isSceneSession ? 1 : 0) + TAG_SEPARATOR +
            TAG_ISFAILOVER + TAG_SEPARATOR + (adNetwork.isFailOver ? 1 : 0);
            
		int iValue = PlayerPrefs.GetInt(sTag, 0);
		PlayerPrefs.SetInt(sTag, iValue + 1);
	}
	/// <summary>
	/// Click counterpart, using the Clk prefix over the same key layout.
	/// </summary>
	public static void saveAdNetworkClick (AdNetwork adNetwork, bool isSceneSession) {
		string sTag = 
			TAG_CLICK + TAG_SEPARATOR + 
			TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adNetwork.networkName + TAG_SEPARATOR +
			TAG_SCENE_ID + TAG_SEPARATOR + (int)adNetwork.shownForPlaceholder + TAG_SEPARATOR +
			TAG_SCENE_SESSION + TAG_SEPARATOR + (isSceneSession ? 1 : 0) + TAG_SEPARATOR +
            TAG_ISFAILOVER + TAG_SEPARATOR + (adNetwork.isFailOver ? 1 : 0);
		
		int iValue = PlayerPrefs.GetInt(sTag, 0);
		PlayerPrefs.SetInt(sTag, iValue + 1);
	}
	/// <summary>
	/// Builds a snapshot of every non-zero counter. For each network and placeholder pair it reads
	/// the three counters under four flag combinations, and it adds one eventStats entry for each
	/// combination where any of the three is above zero. For example, if only the Imp key with
	/// SS_0_FO_1 holds 4 for a pair, one entry is added with request 0, impression 4, click 0,
	/// scenesession 0 and failover 1.
	/// </summary>
	public static JSONClass getQueueEventStats () {
		JSONClass queueEventInfo = new JSONClass();

		// This is the next free slot in the eventStats array. It advances only when an entry is
		// written, so entries stay contiguous from 0.
		int iQueueEventIndex = 0;
		// Enum.GetValues yields every declared value, so each network is paired with each
		// placeholder. The number of PlayerPrefs reads is twelve times the product of the two enum
		// sizes.
		foreach (var adID in Enum.GetValues(typeof(AdNetworkName))) {
            foreach (var sceneID in Enum.GetValues(typeof(PlaceholderName))) {

				//Build key
				string sHeaderReq = TAG_REQUEST + TAG_SEPARATOR + 
						TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adID + TAG_SEPARATOR +
						TAG_SCENE_ID + TAG_SEPARATOR + (int)sceneID + TAG_SEPARATOR + 
						TAG_SCENE_SESSION + TAG_SEPARATOR;
				// Each header ends right after the SS tag and its separator. The scene-session
				// digit, the FO tag and the failover digit are appended below for each
				// combination, which completes a key identical to the one the save methods write.
				string sHeaderImp = TAG_IMPRESSION + TAG_SEPARATOR + 
						TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adID + TAG_SEPARATOR +
						TAG_SCENE_ID + TAG_SEPARATOR + (int)sceneID + TAG_SEPARATOR + 
						TAG_SCENE_SESSION + TAG_SEPARATOR;
				string sHeaderClk = TAG_CLICK + TAG_SEPARATOR + 
						TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adID + TAG_SEPARATOR +
						TAG_SCENE_ID + TAG_SEPARATOR + (int)sceneID + TAG_SEPARATOR + 
						TAG_SCENE_SESSION + TAG_SEPARATOR;

				int iReqValue;
				int iImpValue;
				int iClkValue;

				//Get stats
                iReqValue = PlayerPrefs.GetInt(sHeaderReq + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                iImpValue = PlayerPrefs.GetInt(sHeaderImp + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                iClkValue = PlayerPrefs.GetInt(sHeaderClk + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
				// An entry is added if any of the three counters is positive, so a pair with
				// requests but no impressions still reports. Its scenesession and failover fields
				// are hard-coded to match the digits in the keys just read.
				if (iImpValue > 0 || iReqValue > 0 || iClkValue > 0) {
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_ADID].AsInt = (int)adID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_ID].AsInt = (int)sceneID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_REQUEST].AsInt = iReqValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_IMPRESSION].AsInt = iImpValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_CLICK].AsInt = iClkValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_SESSION].AsInt = 0;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_FAILOVER].AsInt = 0;
					iQueueEventIndex += 1;
				}

                // Second combination: scene session 1, failover 0.
                iReqValue = PlayerPrefs.GetInt(sHeaderReq + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                iImpValue = PlayerPrefs.GetInt(sHeaderImp + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                iClkValue = PlayerPrefs.GetInt(sHeaderClk + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
				if (iImpValue > 0 || iReqValue > 0 || iClkValue > 0) {
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_ADID].AsInt = (int)adID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_ID].AsInt = (int)sceneID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_REQUEST].AsInt = iReqValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_IMPRESSION].AsInt = iImpValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_CLICK].AsInt = iClkValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_SESSION].AsInt = 1;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_FAILOVER].AsInt = 0;
					iQueueEventIndex += 1;
				}

                // Third combination: scene session 0, failover 1. The order of these blocks
                // decides the order of entries within a pair.
                iReqValue = PlayerPrefs.GetInt(sHeaderReq + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                iImpValue = PlayerPrefs.GetInt(sHeaderImp + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                iClkValue = PlayerPrefs.GetInt(sHeaderClk + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
				if (iImpValue > 0 || iReqValue > 0 || iClkValue > 0) {
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_ADID].AsInt = (int)adID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_ID].AsInt = (int)sceneID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_REQUEST].AsInt = iReqValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_IMPRESSION].AsInt = iImpValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_CLICK].AsInt = iClkValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_SESSION].AsInt = 0;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_FAILOVER].AsInt = 1;
					iQueueEventIndex += 1;
				}

                // Last combination: both flags are 1.
                iReqValue = PlayerPrefs.GetInt(sHeaderReq + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                iImpValue = PlayerPrefs.GetInt(sHeaderImp + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                iClkValue = PlayerPrefs.GetInt(sHeaderClk + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
				if (iImpValue > 0 || iReqValue > 0 || iClkValue > 0) {
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_ADID].AsInt = (int)adID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_ID].AsInt = (int)sceneID;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_REQUEST].AsInt = iReqValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_IMPRESSION].AsInt = iImpValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_CLICK].AsInt = iClkValue;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_SCENE_SESSION].AsInt = 1;
					queueEventInfo["eventStats"][iQueueEventIndex][JSON_FAILOVER].AsInt = 1;
					iQueueEventIndex += 1;
				}

			}
		}
		// If no counter is positive, nothing is ever assigned, and the returned object holds no
		// eventStats node.
		return queueEventInfo;
	}
	/// <summary>
	/// Writes 0 to all twelve keys of every network and placeholder pair (three counter kinds times
	/// four flag combinations) instead of deleting them, so each key still exists afterwards with
	/// value 0. Unlike resetQueueEventStats, it discards counts that were never put into a
	/// snapshot.
	/// </summary>
	public static void resetAllQueueEventStats () {
		foreach (var adID in Enum.GetValues(typeof(AdNetworkName))) {
            foreach (var sceneID in Enum.GetValues(typeof(PlaceholderName))) {
				//Build key
				string sHeaderReq = TAG_REQUEST + TAG_SEPARATOR + 
						TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adID + TAG_SEPARATOR +
						TAG_SCENE_ID + TAG_SEPARATOR + (int)sceneID + TAG_SEPARATOR + 
						TAG_SCENE_SESSION + TAG_SEPARATOR;
				string sHeaderImp = TAG_IMPRESSION + TAG_SEPARATOR + 
						TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adID + TAG_SEPARATOR +
						TAG_SCENE_ID + TAG_SEPARATOR + (int)sceneID + TAG_SEPARATOR + 
						TAG_SCENE_SESSION + TAG_SEPARATOR;
				string sHeaderClk = TAG_CLICK + TAG_SEPARATOR + 
						TAG_NETWORK_TYPE + TAG_SEPARATOR + (int)adID + TAG_SEPARATOR +
						TAG_SCENE_ID + TAG_SEPARATOR + (int)sceneID + TAG_SEPARATOR + 
						TAG_SCENE_SESSION + TAG_SEPARATOR;
				// The writes here are grouped by flag combination, in a different order from the
				// reads in getQueueEventStats. The order has no effect because each write is
				// independent.
				PlayerPrefs.SetInt(sHeaderReq + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                PlayerPrefs.SetInt(sHeaderImp + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                PlayerPrefs.SetInt(sHeaderClk + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                
                PlayerPrefs.SetInt(sHeaderReq + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                PlayerPrefs.SetInt(sHeaderImp + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                PlayerPrefs.SetInt(sHeaderClk + "0" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                
                PlayerPrefs.SetInt(sHeaderReq + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                PlayerPrefs.SetInt(sHeaderImp + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                PlayerPrefs.SetInt(sHeaderClk + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "0", 0);
                
                PlayerPrefs.SetInt(sHeaderReq + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                PlayerPrefs.SetInt(sHeaderImp + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
                PlayerPrefs.SetInt(sHeaderClk + "1" + TAG_SEPARATOR + TAG_ISFAILOVER + TAG_SEPARATOR + "1", 0);
			}
		}
	}
	/// <summary>
	/// Subtracts a snapshot from getQueueEventStats from the live counters, so increments recorded
	/// after the snapshot was taken are kept. For example, a counter that has reached 7 while the
	/// snapshot reported 5 is left at 2.
	/// </summary>
	public static void resetQueueEventStats (JSONClass strJson) {
		// Each entry's keys are rebuilt from its own fields, including the scenesession and
		// failover digits, so one JSON entry maps to exactly one stored key per counter kind. An
		// object without an eventStats node gives a Count of 0, and the loop does nothing.
		for (int i = 0; i < strJson["eventStats"].Count; i++) {
			// adID is read as the node's string value while the other segments go through AsInt.
			// For an entry produced by getQueueEventStats, both render as the same decimal digits.
			string sHeaderReq = TAG_REQUEST + TAG_SEPARATOR + 
					TAG_NETWORK_TYPE + TAG_SEPARATOR + (string)strJson["eventStats"][i][JSON_ADID] + TAG_SEPARATOR +
					TAG_SCENE_ID + TAG_SEPARATOR + strJson["eventStats"][i][JSON_SCENE_ID].AsInt + TAG_SEPARATOR + 
					TAG_SCENE_SESSION + TAG_SEPARATOR + strJson["eventStats"][i][JSON_SCENE_SESSION].AsInt + TAG_SEPARATOR + 
                    TAG_ISFAILOVER + TAG_SEPARATOR + strJson["eventStats"][i][JSON_FAILOVER].AsInt;
			string sHeaderImp = TAG_IMPRESSION + TAG_SEPARATOR + 
					TAG_NETWORK_TYPE + TAG_SEPARATOR + (string)strJson["eventStats"][i][JSON_ADID] + TAG_SEPARATOR +
					TAG_SCENE_ID + TAG_SEPARATOR + strJson["eventStats"][i][JSON_SCENE_ID].AsInt + TAG_SEPARATOR + 
					TAG_SCENE_SESSION + TAG_SEPARATOR + strJson["eventStats"][i][JSON_SCENE_SESSION].AsInt + TAG_SEPARATOR +
                    TAG_ISFAILOVER + TAG_SEPARATOR + strJson["eventStats"][i][JSON_FAILOVER].AsInt;
			string sHeaderClk = TAG_CLICK + TAG_SEPARATOR + 
					TAG_NETWORK_TYPE + TAG_SEPARATOR + (string)strJson["eventStats"][i][JSON_ADID] + TAG_SEPARATOR +
					TAG_SCENE_ID + TAG_SEPARATOR + strJson["eventStats"][i][JSON_SCENE_ID].AsInt + TAG_SEPARATOR + 
					TAG_SCENE_SESSION + TAG_SEPARATOR + strJson["eventStats"][i][JSON_SCENE_SESSION].AsInt + TAG_SEPARATOR +
                    TAG_ISFAILOVER + TAG_SEPARATOR + strJson["eventStats"][i][JSON_FAILOVER].AsInt;

			int iReqValue = PlayerPrefs.GetInt(sHeaderReq, 0);
			int iImpValue = PlayerPrefs.GetInt(sHeaderImp, 0);
			int iClkValue = PlayerPrefs.GetInt(sHeaderClk, 0);
			// Only a positive stored counter is changed. A counter that is 0 or missing is left
			// alone, whatever the snapshot reports.
			if (iReqValue > 0) {
				PlayerPrefs.SetInt(sHeaderReq, iReqValue - strJson["eventStats"][i][JSON_REQUEST].AsInt);
			}
			if (iImpValue > 0) {
				PlayerPrefs.SetInt(sHeaderImp, iImpValue - strJson["eventStats"][i][JSON_IMPRESSION].AsInt);
			}
			if (iClkValue > 0) {
				PlayerPrefs.SetInt(sHeaderClk, iClkValue - strJson["eventStats"][i][JSON_CLICK].AsInt);
			}
		}
	}
	#endregion

	/// <summary>
	/// Gzips the UTF-8 bytes of text entirely in memory and returns the compressed bytes as one
	/// Base64 string, so the result is plain ASCII text.
	/// </summary>
	public static string CompressJson(string text)
	{
		byte[] textBytes = Encoding.UTF8.GetBytes(text);

		var memoryStreamOutput = new MemoryStream();
		// leaveOpen is true so the memory stream stays usable after the using block. Disposing the
		// gzip stream at the end of that block is what flushes the last compressed data, so the
		// buffer is read only after the block ends.
		using (GZipStream gZipStream = new GZipStream(memoryStreamOutput, CompressionMode.Compress, true))
		{
			gZipStream.Write(textBytes, 0, textBytes.Length);
		}

		// Rewinds before reading; otherwise Read would start at the end and copy nothing.
		memoryStreamOutput.Position = 0;

		// MemoryStream.Read returns every remaining byte in one call, so this single Read fills
		// the whole buffer.
		var buffer = new byte[memoryStreamOutput.Length];
		memoryStreamOutput.Read(buffer, 0, buffer.Length);

		return Convert.ToBase64String(buffer);
	}

	/// <summary>
	/// Base64-decodes the trimmed input, puts a fixed 8-byte prefix in front of the decoded bytes,
	/// and decompresses the combined stream into text. Invalid Base64 throws FormatException before
	/// any stream is created.
	/// </summary>
	public static string UnZip(string base64Text)
	{
		//Transform string into byte[]  
		byte[] gZipBuffer = Convert.FromBase64String(base64Text.Trim());
		string value = string.Empty;

		using (var memStream = new MemoryStream())
		{
			// The prefix goes in first and the payload after it, in one memory stream, so the
			// decompressor reads them as a single input. Position is then reset so that reading
			// starts at the prefix.
			memStream.Write(new byte[] { 0x1f, 0x8b, 8, 0, 0, 0, 0, 0 }, 0, 8);
			memStream.Write(gZipBuffer, 0, gZipBuffer.Length);

			memStream.Position = 0;

			using (GZipStream stream = new GZipStream(memStream, CompressionMode.Decompress))
			{
				// With no encoding argument, StreamReader decodes as UTF-8 and honours a byte
				// order mark, which matches the UTF-8 encoding used in CompressJson.
				using (StreamReader reader = new StreamReader(stream))
				{
					value = reader.ReadToEnd();
				}
			}
		}

		return value; 
    }

    /// <summary>
    /// Base64-decodes the input and turns the bytes into text as ASCII. Any byte above 127 becomes
    /// '?', so non-ASCII content does not survive this path, and invalid Base64 throws
    /// FormatException.
    /// </summary>
    public static string DecodeFrom64(string encodedData)
    {
        byte[] decodedBytes = Convert.FromBase64String(encodedData);
        string returnValue = Encoding.ASCII.GetString(decodedBytes);
        return returnValue;
    }

    /// <summary>
    /// Checks, for every AdNetworkName, whether its matching adapter class can be found by name,
    /// and returns a two-item ArrayList. Item 0 is a List&lt;int&gt; of networks that are absent
    /// yet appear in exileAdNetworkList. Item 1 is a JSONClass whose appAdnetwork array lists each
    /// network that was found, with isAdavailable set to 1. Callers must cast the items back by
    /// position.
    /// </summary>
    public static ArrayList getIntegratedAdNetworksList(List<int> exileAdNetworkList)
    {
        // Duplicates are dropped here, but this array is only used for membership tests, so
        // duplicates would not change the result. A null list makes Distinct throw
        // ArgumentNullException.
        int[] excludedList = exileAdNetworkList.Distinct().ToArray();

        #region nonUsed adnetworks if their class is not integrated
        List<int> unIntegratedAdNetworkList = new List<int>();
        JSONClass jsonAdNetworksInfo = new JSONClass();
        #endregion

        // This is the next slot in appAdnetwork. It advances only for networks that were found,
        // which keeps the array contiguous.
        int arrayIndex = 0;

        foreach (AdNetworkName an in Enum.GetValues(typeof(AdNetworkName)))
        {
            bool isClassAvailable = false;
            #region Checking integrated AdNetworks
            // Each case maps one enum value to one class name and looks it up with Type.GetType.
            // An unqualified name like this is searched only in the calling assembly and the core
            // library, so a class compiled into another assembly counts as absent. Enum values
            // without a case keep isClassAvailable false.
            switch (an)
            {
                case AdNetworkName.ADMOBINTERSTITIAL:
                    Type adMobInterstitialAd = Type.GetType("CAAdmobInterstitial");
                    if (adMobInterstitialAd != null)
                        isClassAvailable = true;
                    break;

                case AdNetworkName.ADMOBREWARDEDVIDEO:
                    Type adMobRewardedVideoAd = Type.GetType("CAAdmobRewardedVideo");
                    if (adMobRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;

                case AdNetworkName.ADMOBBANNER:
                    Type adMobBannerAd = Type.GetType("CAAdmobBannerAd");
                    if (adMobBannerAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.ADMOBNATIVEAD:
                    Type adMobNativeAD = Type.GetType("CAAdmobNative");
                    if (adMobNativeAD != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.CONSOLIADS:
                    Type chinaAdsInterstitialAd = Type.GetType("CAInterstitial");
                    if (chinaAdsInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.CONSOLIADSREWARDEDVIDEO:
                    Type chinaAdsVideo = Type.GetType("CARewardedVideo");
                    if (chinaAdsVideo != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.UNITYADS:
                    Type unityAdsInterstitialAd = Type.GetType("CAUnityAds");
                    if (unityAdsInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.UNITYADSREWARDEDVIDEO:
                    Type unityAdsRewardedVideoAd = Type.GetType("CAUnityAdsRewardedVideo");
                    if (unityAdsRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.SUPERSONICINTERSTITIAL:
                    Type superSonicInterstitialAd = Type.GetType("CASupersonicInterstitial");
                    if (superSonicInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.SUPERSONICOFFERWALL:
                    Type superSonicOfferwallAd = Type.GetType("CASupersonicOfferwall");
                    if (superSonicOfferwallAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.SUPERSONICREWARDEDVIDEO:
                    Type superSonicRewardedVideoAd = Type.GetType("CASupersonicRewardedVideo");
                    if (superSonicRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.APPLOVININTERSTITIAL:
                    Type appLovinInterstitialAd = Type.GetType("CAApplovinInterstitial");
                    if (appLovinInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.APPLOVINREWARDEDVIDEO:
                    Type appLovinRewardedVideoAd = Type.GetType("CAApplovinRewardedVideo");
                    if (appLovinRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.APPLOVINBANNER:
                    Type appLovinBannerAd = Type.GetType("CAApplovinBannerAd");
                    if (appLovinBannerAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.CHARTBOOST:
                    Type chartBoostInterstitialAd = Type.GetType("CAChartBoost");
                    if (chartBoostInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.CHARTBOOSTREWARDEDVIDEO:
                    Type chartBoostRewardedVideoAd = Type.GetType("CAChartBoostRewardedVideo");
                    if (chartBoostRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.CHARTBOOSTMOREAPPS:
                    Type chartBoostMoreAppsAd = Type.GetType("CAChartBoostMoreApps");
                    if (chartBoostMoreAppsAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.REVMOBFULLSCREEN:
                    Type revmobFullScreenAd = Type.GetType("CARevmobFullScreen");
                    if (revmobFullScreenAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.REVMOBVIDEO:
                    Type revmobVideoAd = Type.GetType("CARevmobVideo");
                    if (revmobVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.REVMOBREWARDEDVIDEO:
                    Type revmobRewardedVideoAd = Type.GetType("CARevmobRewardedVideo");
                    if (revmobRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.ADCOLONY:
                    Type adColonyInterstitialAd = Type.GetType("CAAdColonyInterstitial");
                    if (adColonyInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.ADCOLONYREWARDEDVIDEO:
                    Type adColonyRewardedVideoAd = Type.GetType("CAAdColonyRewardedVideo");
                    if (adColonyRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.TAPJOYADS:
                    Type tapJoyAd = Type.GetType("CATapJoyAds");
                    if (tapJoyAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.LEADBOLTINTERSTITIAL:
                    Type leadBoltInterstitialAd = Type.GetType("CALeadboltInterstitial");
                    if (leadBoltInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.LEADBOLTREWARDEDVIDEO:
                    Type leadBoltRewardedVideoAd = Type.GetType("CALeadboltRewardedVideo");
                    if (leadBoltRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.HEYZAPINTERSTITIAL:
                    Type heyzapInterstitialAd = Type.GetType("CAHeyzapInterstitial");
                    if (heyzapInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.HEYZAPVIDEO:
                    Type heyzapVideoAd = Type.GetType("CAHeyzapVideo");
                    if (heyzapVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.VUNGLEADS:
                    Type vungleAds = Type.GetType("CAVungleAds");
                    if (vungleAds != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MOBVISTAINTERSTITIAL:
                    Type mobvistaInterstitialAd = Type.GetType("CAMVInterstitial");
                    if (mobvistaInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MOBVISTAREWARDEDVIDEO:
                    Type mobvistaRewardedVideoAd = Type.GetType("CAMVRewardedVideo");
                    if (mobvistaRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.FACEBOOKINTERSTITIAL:
                    Type facebookInterstitialAd = Type.GetType("CAFacebookInterstitial");
                    if (facebookInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.FACEBOOKREWARDEDVIDEO:
                    Type facebookRewardedVideoAd = Type.GetType("CAFacebookRewardedVideo");
                    if (facebookRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.FACEBOOKBANNER:
                    Type facebookBannerAd = Type.GetType("CAFacebookBannerAd");
                    if (facebookBannerAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.FACEBOOKNATIVE:
                    Type facebookNative = Type.GetType("CAFacebookNative");
                    if (facebookNative != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.STARTAPPINTERSTITIAL:
                    Type startAppInterstitialAd = Type.GetType("CAStartAppInterstitial");
                    if (startAppInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.STARTAPPREWARDEDVIDEO:
                    Type startAppRewardedVideoAd = Type.GetType("CAStartAppRewardedVideo");
                    if (startAppRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.KIDOZINTERSTITIAL:
                    Type kidozInterstitialAd = Type.GetType("CAKidozInterstitial");
                    if (kidozInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.KIDOZREWARDEDVIDEO:
                    Type kidozRewardedVideoAd = Type.GetType("CAKidozRewardedVideo");
                    if (kidozRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MOPUBINTERSTITIAL:
                    Type mopubInterstitialAd = Type.GetType("CAMopubInterstitial");
                    if (mopubInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MOPUBREWARDEDVIDEO:
                    Type mopubRewardedVideoAd = Type.GetType("CAMopubRewardedVideo");
                    if (mopubRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.INMOBIINTERSTITIAL:
                    Type inmobiInterstitialAd = Type.GetType("CAInmobiInterstitial");
                    if (inmobiInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.INMOBIREWARDEDVIDEO:
                    Type inmobiRewardedVideoAd = Type.GetType("CAInmobiRewardedVideo");
                    if (inmobiRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MOBFOXINTERSTITIAL:
                    Type mobfoxInterstitialAd = Type.GetType("CAMobfoxInterstitial");
                    if (mobfoxInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MOBFOXREWARDEDVIDEO:
                    Type mobfoxRewardedVideoAd = Type.GetType("CAMobfoxRewardedVideo");
                    if (mobfoxRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MYTARGETINTERSTITIAL:
                    Type myTargetInterstitialAd = Type.GetType("CAMyTargetInterstitial");
                    if (myTargetInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.OGURYINTERSTITIAL:
                    Type oguryInterstitialAd = Type.GetType("CAOguryInterstitial");
                    if (oguryInterstitialAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.OGURYREWARDEDVIDEO:
                    Type oguryRewardedVideoAd = Type.GetType("CAOguryRewardedVideo");
                    if (oguryRewardedVideoAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.INMOBIBANNERAD:
                    Type inmobiBannerAd = Type.GetType("CAInmobiBannerAd");
                    if (inmobiBannerAd != null)
                        isClassAvailable = true;
                    break;
                case AdNetworkName.MYTARGETBANNERAD:
                    Type myTargetBannerAd = Type.GetType("CAMyTargetBannerAd");
                    if (myTargetBannerAd != null)
                        isClassAvailable = true;
                    break;
            }
            #endregion

            //Check the list of integrated scripts
            if (isClassAvailable)
            {
                // If no class is found, this line never runs, and the returned JSON has no
                // appAdnetwork node.
                jsonAdNetworksInfo["appAdnetwork"][arrayIndex][JSON_ADID].AsInt = (int)an;
                jsonAdNetworksInfo["appAdnetwork"][arrayIndex]["isAdavailable"].AsInt = 1;
                arrayIndex += 1;
            }
            else
            { 
                // An absent network is reported only if the caller already listed it, so the first
                // list is the overlap between the caller's list and the absent adapters. A network
                // that was found is never added here, even if the caller listed it.
                if (excludedList.Contains((int)an))
                {
                    unIntegratedAdNetworkList.Add((int)an);
                }
            }
        }

        ArrayList giftPassIntegratedAdNetworks = new ArrayList();
        giftPassIntegratedAdNetworks.Add(unIntegratedAdNetworkList);
        giftPassIntegratedAdNetworks.Add(jsonAdNetworksInfo);

        return giftPassIntegratedAdNetworks;
    }
}
