// Stand-in for the Tianti analytics SDK, not the SDK: nothing is sent. After init, each report is one
// line in analytics.log in Application.persistentDataPath; reports before init are dropped.
using System.IO;
using UnityEngine;

namespace Tianti
{
    public static class AppLogger
    {
        static bool started;

        public static void init(string appKey, string channel) => started = true;
        public static void onSubStart(string level) => Report("onSubStart " + level);
        public static void onSubEnd(string level) => Report("onSubEnd " + level);
        public static void onPassFail(bool passed) => Report("onPassFail " + passed);
        public static void onEvent(string value, string eventName) => Report("onEvent " + eventName + " " + value);

        static void Report(string line)
        {
            if (started) File.AppendAllText(Path.Combine(Application.persistentDataPath, "analytics.log"), line + "\n");
        }
    }
}
