// Stand-in for Unity Ads: there is no ad service here. The edition is Free, and nothing but a test's
// own assignment sets Full.
using UnityEngine;

public class UnityAdsHelper
{
    public enum VersionType { Free, Full }

    public static VersionType _VERSION_TYPE = VersionType.Free;
}

public class UnityAdsOnLoad : MonoBehaviour
{
    public void Show() => Debug.Log("Ad requested");
}
