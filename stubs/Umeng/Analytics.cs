// Stand-in for the Umeng analytics SDK: the start call and events, printed to the log.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("[Umeng] start " + appKey + " channel " + channelId);
        }

        public static void Event(string eventId)
        {
            Debug.Log("[Umeng] event " + eventId);
        }
    }
}
