// Stand-in for the Unity engine: Unity Analytics kept locally (each event written to standard output and kept in a list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        // "Analytics: <name> <k=v, ...>" lines, for the host and tests.
        public static readonly List<string> events = new List<string>();
        static Analytics() { EngineHost.Resetting += events.Clear; }

        static void Send(string name, IEnumerable<KeyValuePair<string, object>> data)
        {
            var args = data == null ? "" : string.Join(", ", data.Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            var line = ("Analytics: " + name + " " + args).TrimEnd();
            events.Add(line);
            Console.WriteLine(line);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) => Send(customEventName, eventData);
        public static void SetUserId(string userId) => Send("SetUserId", new[] { new KeyValuePair<string, object>("userId", userId) });
    }
}
