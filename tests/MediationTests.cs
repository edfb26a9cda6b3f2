/*
 * Exercises the static CAAdnetworkUtils bookkeeping for ad mediation: per-network event counters
 * kept in a JSON queue, the gzip and Base64 packing of uploads and answers, the list of built-in
 * adapters, and the Android advertising-id call made through AdvertisementIdentifierWrapper. Stats
 * flattens the queue into short strings, so a whole queue can be compared in one assertion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>The mediation bookkeeping: event counters, compression, adapter list, device id.</summary>
public class MediationTests : GameTest
{
    /// <summary>
    /// Formats one entry as adID/scenesession/failover: request impression click, e.g. "0/1/0: 2 1
    /// 0" for two requests and one impression in scene session 1.
    /// </summary>
    static string Entry(JSONNode e) =>
        $"{e["adID"].AsInt}/{e["scenesession"].AsInt}/{e["failover"].AsInt}: {e["request"].AsInt} {e["impression"].AsInt} {e["click"].AsInt}";

    /// <summary>
    /// An empty queue gives an empty array.
    /// </summary>
    static string[] Stats() => Enumerable.Range(0, CAAdnetworkUtils.getQueueEventStats()["eventStats"].Count)
        .Select(i => Entry(CAAdnetworkUtils.getQueueEventStats()["eventStats"][i])).ToArray();

    [Fact]
    public void Event_counters_add_up_per_network_session_and_failover_and_reset()
    {
        var admob = new CAAdmobInterstitial { networkName = AdNetworkName.ADMOBINTERSTITIAL };
        var facebook = new CAFacebookInterstitial { networkName = AdNetworkName.FACEBOOKINTERSTITIAL, isFailOver = true };
        // The bool argument picks the scenesession bucket (true counts under 1, false under 0), so
        // the admob click lands in an entry of its own.
        CAAdnetworkUtils.saveAdNetworkRequest(admob, true);
        CAAdnetworkUtils.saveAdNetworkRequest(admob, true);
        CAAdnetworkUtils.saveAdNetworkImpression(admob, true);
        CAAdnetworkUtils.saveAdNetworkClick(admob, false);
        CAAdnetworkUtils.saveAdNetworkRequest(facebook, false);
        // Facebook counts under adID 30, with failover 1 taken from isFailOver.
        Assert.Equal(new[] { "0/0/0: 0 0 1", "0/1/0: 2 1 0", "30/0/1: 1 0 0" }, Stats());

        // Events counted after the snapshot was taken stay for the next upload.
        JSONClass snapshot = CAAdnetworkUtils.getQueueEventStats();
        CAAdnetworkUtils.saveAdNetworkRequest(admob, true);
        // Resetting with the snapshot subtracts only the counts it held. The admob session entry
        // went from 2 1 0 to 3 1 0; subtracting 2 1 0 leaves 1 0 0. The click entry drops to zero
        // and is removed.
        CAAdnetworkUtils.resetQueueEventStats(snapshot);
        Assert.Equal(new[] { "0/1/0: 1 0 0" }, Stats());

        CAAdnetworkUtils.resetAllQueueEventStats();
        Assert.Empty(Stats());
        // After a full reset the queue serialises as an empty JSON object.
        Assert.Equal("{}", CAAdnetworkUtils.getQueueEventStats().ToString());
    }

    [Fact]
    public void Uploads_are_gzipped_Base64_and_answers_unzip_once_their_header_is_cut()
    {
        string json = "{\"package\":\"com.example\",\"store\":2}";
        // CompressJson returns Base64 of a complete gzip stream, which the standard GZipStream
        // reads back.
        byte[] zipped = Convert.FromBase64String(CAAdnetworkUtils.CompressJson(json));
        using (var reader = new StreamReader(new GZipStream(new MemoryStream(zipped), CompressionMode.Decompress)))
            Assert.Equal(json, reader.ReadToEnd());

        // UnZip accepts the stream with its first 8 bytes cut and tolerates surrounding
        // whitespace; input that is not Base64 throws FormatException.
        Assert.Equal(json, CAAdnetworkUtils.UnZip(" " + Convert.ToBase64String(zipped.Skip(8).ToArray()) + "\n"));
        Assert.Throws<FormatException>(() => CAAdnetworkUtils.UnZip("not base64!"));
    }

    [Fact]
    public void Built_in_adapters_are_listed_and_missing_excluded_ones_reported_once()
    {
        // UNITYADS is excluded twice and has no built-in adapter; ADMOBINTERSTITIAL is excluded
        // but built in. result[0] lists only the missing ones, each once.
        var excluded = new List<int> { (int)AdNetworkName.UNITYADS, (int)AdNetworkName.UNITYADS, (int)AdNetworkName.ADMOBINTERSTITIAL };
        ArrayList result = CAAdnetworkUtils.getIntegratedAdNetworksList(excluded);

        Assert.Equal(new List<int> { (int)AdNetworkName.UNITYADS }, result[0]);
        // result[1] is a JSON object whose appAdnetwork array lists every built-in adapter,
        // including excluded ones such as ADMOBINTERSTITIAL.
        JSONNode listed = ((JSONClass)result[1])["appAdnetwork"];
        var ids = Enumerable.Range(0, listed.Count).Select(i => (AdNetworkName)listed[i]["adID"].AsInt).ToArray();
        // The fourteen CA* adapter classes of these scripts.
        Assert.Equal(new[] { AdNetworkName.ADMOBINTERSTITIAL, AdNetworkName.ADMOBREWARDEDVIDEO, AdNetworkName.ADMOBBANNER,
            AdNetworkName.ADMOBNATIVEAD, AdNetworkName.CONSOLIADS, AdNetworkName.APPLOVININTERSTITIAL, AdNetworkName.APPLOVINREWARDEDVIDEO,
            AdNetworkName.APPLOVINBANNER, AdNetworkName.ADCOLONY, AdNetworkName.ADCOLONYREWARDEDVIDEO, AdNetworkName.FACEBOOKINTERSTITIAL,
            AdNetworkName.FACEBOOKREWARDEDVIDEO, AdNetworkName.FACEBOOKBANNER, AdNetworkName.FACEBOOKNATIVE }, ids);
    }

    [Fact]
    public void The_advertising_id_is_asked_of_the_Java_plugin_with_the_activity_and_object_name()
    {
        // Off Android the call throws rather than returning false.
        Assert.ThrowsAny<Exception>(() => AdvertisementIdentifierWrapper.init("ConsoliAds"));

        Host.Platform = RuntimePlatform.Android;
        // The fake Java bridge answers true to generateAdvertisingId and null to every other call.
        AndroidJavaObject.Answer = (cls, method, args) => method == "generateAdvertisingId" ? true : null;
        Assert.True(AdvertisementIdentifierWrapper.init("ConsoliAds"));

        var call = AndroidJavaObject.Calls.Last();
        Assert.Equal("generateAdvertisingId", call.method);
        // The first argument is the current activity read from UnityPlayer; the second is the
        // object name given to init.
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity", ((AndroidJavaObject)call.args[0]).className);
        Assert.Equal("ConsoliAds", call.args[1]);
        Assert.Contains(AndroidJavaObject.Calls, c => c.className == "com.consoliads.sdk.deviceid.AdvertisingIDUnityWrapper" && c.method == "getInstance");
    }
}
