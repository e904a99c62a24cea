// Stand-in for GoogleMobileAds.Api.MobileAds, the ad service's start.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => UnityEngine.Debug.Log("MobileAds initialized for " + appId);
    }
}
