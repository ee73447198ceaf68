// Stand-in for Unity's ads library (UnityEngine.Advertisements). No ad service: a video is
// always ready and is watched to the end, unless a test's own call to SkipNextForTest has the
// next one skipped; Engine.Reset forgets that call. It is not Unity.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool skipsNext;

        public static bool IsReady() => true;

        /// <summary>
        /// For a test's own call only: the next video is closed before its end.
        /// </summary>
        public static void SkipNextForTest() => skipsNext = true;

        /// <summary>
        /// Answers when the video closes: finished, or skipped after SkipNextForTest.
        /// </summary>
        public static void Show(ShowOptions options)
        {
            ShowResult result = skipsNext ? ShowResult.Skipped : ShowResult.Finished;
            skipsNext = false;
            Debug.Log("Ad: rewarded video " + (result == ShowResult.Finished ? "watched" : "skipped"));
            options.resultCallback(result);
        }
    }
}
