// Stand-in for the analytics service, which is not reached here: events are logged.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            UnityEngine.Debug.Log("Analytics: " + eventName);
        }
    }
}
