// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). A video "plays" at once: Show calls
// back Finished when the SDK is initialised and Failed when it is not.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        internal static bool initialized;
        static string gameId;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            initialized = true;
            Console.WriteLine("Unity Ads initialised with game " + gameId);
        }

        public static bool IsReady(string placementId) { return initialized && !string.IsNullOrEmpty(placementId); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine("Unity Ads " + placementId + " of game " + gameId + ": " + result);
            showOptions.resultCallback?.Invoke(result);
        }
    }
}
