// Stands in for the ad network (G.Ads): an ad "plays" at once and succeeds, unless a test set FailNext.
using System;
using System.Collections;

public static class G
{
    public static class Ads
    {
        /// <summary>Makes the next reward video fail (consumed by that show).</summary>
        public static bool FailNext;

        public static class InterstitialAd
        {
            public static IEnumerator ProcessShow(string place)
            {
                yield break;
            }
        }

        public static class RewardVideoAd
        {
            public static IEnumerator ProcessShow(string place, Action<bool> done)
            {
                bool ok = !FailNext;
                FailNext = false;
                done(ok);
                yield break;
            }
        }
    }
}
