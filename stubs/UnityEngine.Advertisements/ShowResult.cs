// Stand-in for the Unity Ads package's ShowResult (the only type the scripts use from it).
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }
}
