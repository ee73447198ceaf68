// Stand-in for Unity's ads library (UnityEngine.Advertisements). No ad service: a video is
// always ready and showing one is logged. It is not Unity.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show() => Debug.Log("Ad: rewarded video shown");
    }
}
