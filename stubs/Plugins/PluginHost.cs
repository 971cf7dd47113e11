// Stand-in helper for the third-party plug-in stand-ins (not any vendor's code): the record of SDK calls
// (analytics, attribution, crash reports) that the host and the tests read, and next-frame callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityStandIn.Plugins
{
    public static class PluginHost
    {
        /// <summary>Every call made to a marketing/analytics/crash SDK stand-in, oldest first (also logged).</summary>
        public static readonly List<string> Calls = new List<string>();
        static readonly List<Action> s_next = new List<Action>();

        static PluginHost()
        {
            Host.OnReset(() => { lock (Calls) Calls.Clear(); s_next.Clear(); });
            Host.OnFrameStart(RunNext);
        }

        public static void Record(string line)
        {
            lock (Calls) Calls.Add(line);
            Debug.Log(line);
        }

        internal static string Text(IDictionary<string, string> d)
        {
            return d == null ? "{}" : "{" + string.Join(", ", d.Select(kv => kv.Key + "=" + kv.Value)) + "}";
        }

        /// <summary>Runs the action at the start of the next frame (as a native callback would arrive).</summary>
        internal static void NextFrame(Action a) { s_next.Add(a); }

        static void RunNext()
        {
            Action[] due = s_next.ToArray();
            s_next.Clear();
            foreach (Action a in due)
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
