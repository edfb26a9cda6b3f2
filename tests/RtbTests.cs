/*
 * Tests RTBManager's bid requests against an HttpListener on a free loopback port. The constructor
 * resets the statics of both RTB singletons, starts the server, builds a scene holding ConsoliAds
 * and a NetworkLayer pointed at that server, and initialises RTBManager with one scene. Serve
 * unzips each request and answers with a network list built from its store and adType; the mode
 * field switches it to a 500 status, another message, a slow reply or a body that is not gzip.
 * Fetch then waits until ConsoliAds reports the outcome.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>Real-time bidding against a small local server that answers from the request it reads.</summary>
public class RtbTests : GameTest, IDisposable
{
    readonly HttpListener server = new HttpListener();
    string mode = "completed";
    /// <summary>
    /// Incremented on the server task with Interlocked, because that task runs off the test thread.
    /// </summary>
    int requests;

    public RtbTests()
    {
        ResetStatics(typeof(RTBManager));
        ResetStatics(typeof(RTBNetworkManager));
        // Binding port 0 lets the system pick a free port, which is read and released so
        // HttpListener can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        Task.Run(Serve);
        Host.Build(() =>
        {
            var core = Add<ConsoliAds>("ConsoliAds");
            core.bundleIdentifier = "com.example.barbershop";
            core.platform = 2;
            Add<NetworkLayer>("NetworkLayer").serverUrl = "http://127.0.0.1:" + port;
        });
        RTBManager.Instance.initialize(new[] { new CAScene() });
    }

    /// <summary>
    /// Closing the listener makes GetContextAsync throw, which ends Serve.
    /// </summary>
    public new void Dispose()
    {
        server.Close();
        base.Dispose();
    }

    /// <summary>Unzips the request and bids the networks numbered by its store and ad type.</summary>
    async Task Serve()
    {
        while (server.IsListening)
        {
            HttpListenerContext context;
            // These exceptions mean the listener was closed, so the loop returns.
            try { context = await server.GetContextAsync(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { return; }
            Interlocked.Increment(ref requests);
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            using var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(body)), CompressionMode.Decompress);
            JSONNode request = JSONNode.Parse(new StreamReader(gzip).ReadToEnd());
            // With store 2 and adType 0 the list is adIDs 2 and 10; with adType 1 it is 2 and 11.
            int store = request["store"].AsInt, adType = request["adType"].AsInt;
            string list = "[{\"adID\":" + store + "},{\"adID\":" + (10 + adType) + "}]";
            // sessionToken echoes the request's package, so the test can see the client saved the
            // token from the answer.
            string answer = "{\"message\":\"" + (mode == "other" ? "no fill" : "completed") + "\",\"sessionToken\":\"" + request["package"].Value +
                "\",\"sequences\":[{\"interstitialAndVideo\":" + list + ",\"rewardedVideo\":" + list + "}]}";
            // The 4 s delay is expected to outlast the client's wait, so the slow reply fails the
            // bid.
            if (mode == "slow") await Task.Delay(4000);
            if (mode == "error") context.Response.StatusCode = 500;
            // The answer is gzipped without the 8 header bytes the client puts back, then Base64.
            var packed = new MemoryStream();
            // leaveOpen true keeps packed usable after the gzip stream is disposed, which flushes
            // the last block into it.
            using (var z = new GZipStream(packed, CompressionLevel.Fastest, true)) z.Write(Encoding.UTF8.GetBytes(answer));
            byte[] bytes = Encoding.ASCII.GetBytes(mode == "garbled" ? "not gzip" : Convert.ToBase64String(packed.ToArray().Skip(8).ToArray()));
            context.Response.AddHeader("Content-Encoding", "gzip");
            // Write errors after the client has given up are ignored.
            try { await context.Response.OutputStream.WriteAsync(bytes); context.Response.Close(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { }
        }
    }

    static string Fetch(AdFormat format)
    {
        // Counts the reports before the request, then steps up to 400 frames until a new one
        // appears, and returns the last report.
        int before = ConsoliAds.Instance.reports.Count;
        RTBManager.Instance.fetchAdNetworkFromAPI(0, format);
        for (int frame = 0; frame < 400 && ConsoliAds.Instance.reports.Count == before; frame++) Host.Step();
        return ConsoliAds.Instance.reports.Last();
    }

    [Fact]
    public void A_completed_bid_becomes_the_scenes_network_list()
    {
        // With this call and Fetch's own, only one request reaches the server, so a second fetch
        // for the same scene and format sends nothing while the first is pending.
        RTBManager.Instance.fetchAdNetworkFromAPI(0, AdFormat.INTERSTITIAL);
        Assert.Equal("onGetRTBSuccess INTERSTITIAL 0", Fetch(AdFormat.INTERSTITIAL));
        Assert.Equal(1, requests);
        // The scene's interstitial list takes the answer's adIDs 2 and 10.
        Assert.Equal(new[] { 2, 10 }, ConsoliAds.Instance.lastRTBScene.interstitialAndVideoDetails.networkList.Select(n => (int)n));
        Assert.Equal("com.example.barbershop", PlayerPrefs.GetString("sessionToken"));

        Assert.Equal("onGetRTBSuccess REWARDED 0", Fetch(AdFormat.REWARDED));
        Assert.Equal(new[] { 2, 11 }, ConsoliAds.Instance.lastRTBScene.rewardedVideoDetails.networkList.Select(n => (int)n));
        // A rewarded answer replaces the whole stored scene, which then has no interstitial
        // details.
        Assert.Null(ConsoliAds.Instance.lastRTBScene.interstitialAndVideoDetails);
    }

    [Fact]
    public void An_error_another_message_or_a_timeout_fails_the_bid()
    {
        mode = "error";
        Assert.Equal("onGetRTBFail INTERSTITIAL 0", Fetch(AdFormat.INTERSTITIAL));
        mode = "other";
        Assert.Equal("onGetRTBFail INTERSTITIAL 0", Fetch(AdFormat.INTERSTITIAL));
        mode = "slow";
        Assert.Equal("onGetRTBFail REWARDED 0", Fetch(AdFormat.REWARDED));
        // Each of the three failed bids still reached the server once.
        Assert.Equal(3, requests);
    }

    [Fact]
    public void With_no_network_layer_the_bid_fails_and_a_later_one_is_sent()
    {
        // Without a NetworkLayer both fetches fail without contacting the server, and the first
        // failure does not stop the second from being sent.
        UnityEngine.Object.DestroyImmediate(Find<NetworkLayer>().gameObject);
        Assert.Equal("onGetRTBFail INTERSTITIAL 0", Fetch(AdFormat.INTERSTITIAL));
        Assert.Equal("onGetRTBFail INTERSTITIAL 0", Fetch(AdFormat.INTERSTITIAL));
        Assert.Equal(0, requests);
    }

    [Fact]
    public void An_answer_marked_gzip_that_does_not_unzip_fails_the_bid()
    {
        mode = "garbled";
        Assert.Equal("onGetRTBFail INTERSTITIAL 0", Fetch(AdFormat.INTERSTITIAL));
    }
}
