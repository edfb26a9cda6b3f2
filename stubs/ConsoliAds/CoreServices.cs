// Stand-ins for the ConsoliAds core's services (plugin scripts, compiled with the game's scripts):
// its profiler, its log, its own interstitial network (CAWrapper) and the network layer that posts
// to the ConsoliAds server. The server's base URL is a setting (serverUrl); it points at this machine.
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

public class CodeProfiler
{
    readonly Stopwatch watch = new Stopwatch();
    public void Start(string className, string methodName, string extra = "") => watch.Restart();
    public void Stop(string className, string methodName, string extra = "")
    {
        watch.Stop();
        CALogManager.Instance.Log(CALogManager.LogType.DEV, className, methodName, "took " + watch.ElapsedMilliseconds + " ms", extra);
    }
    public bool IsRunning() => watch.IsRunning;
}

public class CALogManager
{
    public enum LogType { DEV, INFO }
    public static CALogManager Instance { get; } = new CALogManager();
    public void Log(LogType type, string className, string methodName, string message, string extra = "") =>
        UnityEngine.Debug.Log("[" + type + "] " + className + "." + methodName + ": " + message + (string.IsNullOrEmpty(extra) ? "" : " " + extra));
}

public static class CAWrapper
{
    public static bool sdkInitialized;
    static readonly HashSet<int> loadedScenes = new HashSet<int>();

    static CAWrapper() => Host.OnReset += () => { sdkInitialized = false; loadedScenes.Clear(); };

    public static void init(string appID, string gameObjectName, string uniqueDeviceID, bool userConsent) => sdkInitialized = true;
    public static void loadInterstitialForScene(int sceneIndex) { if (sdkInitialized) loadedScenes.Add(sceneIndex); }
    public static bool hasInterstitialForScene(int sceneIndex) => loadedScenes.Contains(sceneIndex);
    public static bool showInterstitial(int sceneIndex) => loadedScenes.Remove(sceneIndex);
}

public class NetworkLayer : MonoBehaviour
{
    public string serverUrl = "http://127.0.0.1:8080";

    /// <summary>Posts the body to the endpoint numbered url on the server.</summary>
    public WWW syncWithServer(int url, string body)
    {
        var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
        return new WWW(serverUrl.TrimEnd('/') + "/" + url, Encoding.UTF8.GetBytes(body), headers);
    }
}
