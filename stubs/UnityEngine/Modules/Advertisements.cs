// Stand-in for the Unity Ads service (UnityEngine.Advertisements.Advertisement, ShowOptions, ShowResult);
// the service can't be had here. The host decides whether an ad is ready and how it ends; shown
// placements are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Host-facing controls, restored by Host.Reset.
        public static bool ready = true;
        public static ShowResult nextResult = ShowResult.Finished;
        public static List<string> shown = new List<string>();

        static Advertisement()
        {
            Host.OnReset(() =>
            {
                ready = true;
                nextResult = ShowResult.Finished;
                shown.Clear();
            });
        }

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions options)
        {
            if (!ready)
                return;
            shown.Add(placementId ?? "");
            if (options != null && options.resultCallback != null)
                options.resultCallback(nextResult);
        }
    }
}
