// Stand-in for the Unity Ads SDK: ready once initialized; a shown ad prints one line, and the
// result callback tells, on the next frame, what the viewer did.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        /// <summary>What the viewer does with a shown video: finished, unless a test sets another.</summary>
        public static ShowResult viewerResult = ShowResult.Finished;

        public static bool isInitialized => !string.IsNullOrEmpty(gameId);

        public static void Initialize(string gameId) => Advertisement.gameId = gameId;

        public static bool IsReady() => isInitialized;

        public static void Show() => Show("video", new ShowOptions());

        public static void Show(string placementId, ShowOptions options)
        {
            bool ready = IsReady();
            ShowResult result = ready ? viewerResult : ShowResult.Failed;
            if (ready) Console.WriteLine("Unity Ads " + placementId);
            Engine.Later(() => options.resultCallback?.Invoke(result));
        }

        internal static void Reset()
        {
            gameId = null;
            viewerResult = ShowResult.Finished;
        }
    }
}
