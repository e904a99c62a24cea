// Stand-in for Firebase.Analytics.FirebaseAnalytics, the analytics service: events go to the log.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => UnityEngine.Debug.Log("Analytics event: " + name);
    }
}
