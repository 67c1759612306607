// Stand-in for the Umeng analytics service: each call is recorded and printed, nothing is sent.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> Calls = new List<string>();

        static void Record(string call)
        {
            Calls.Add(call);
            Console.WriteLine("umeng: " + call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Record("start " + appKey + " " + channelId); }
        public static void Event(string eventId) { Record("event " + eventId); }
        public static void Event(string eventId, Dictionary<string, string> attributes) { Record("event " + eventId + " " + JsonConvert.SerializeObject(attributes)); }
        public static void onPause() { Record("pause"); }
        public static void onResume() { Record("resume"); }
        public static void onKillProcess() { Record("kill process"); }
    }
}
