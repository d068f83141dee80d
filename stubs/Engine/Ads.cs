// Stands in for the mobile ad SDK (rewarded videos) that AdManager calls. It plays nothing: it
// prints what it is asked to do with Debug.Log and answers at once. It follows GAME_ADS: "fill"
// makes every load succeed, and a video shown plays to its end, reports the reward, then the
// close. Unset (or any other value), every load fails and there is nothing to show.
using System;
using UnityEngine;

namespace Ads
{
    public static class RewardedVideoAd
    {
        /// <summary>
        /// For tests only: when not null it is used instead of GAME_ADS.
        /// </summary>
        public static string FillOverride = null;

        private static bool _isLoaded = false;

        public static bool IsLoaded
        {
            get { return _isLoaded; }
        }

        private static bool HasFill
        {
            get
            {
                string mode = FillOverride ?? Environment.GetEnvironmentVariable("GAME_ADS");
                return mode == "fill";
            }
        }

        public static void Load(string unitId, Action onLoaded, Action onFailed)
        {
            Debug.Log("Ads: load rewarded video " + unitId);

            _isLoaded = HasFill;
            if (_isLoaded)
            {
                Debug.Log("Ads: rewarded video loaded");
                onLoaded?.Invoke();
            }
            else
            {
                Debug.Log("Ads: rewarded video failed to load (no fill)");
                onFailed?.Invoke();
            }
        }

        public static void Show(Action onRewarded, Action onClosed)
        {
            if (!_isLoaded)
            {
                Debug.Log("Ads: show rewarded video: nothing loaded");
                return;
            }

            // A video plays once; the next one must be loaded again.
            _isLoaded = false;
            Debug.Log("Ads: show rewarded video, played to its end");
            Debug.Log("Ads: rewarded");
            onRewarded?.Invoke();
            Debug.Log("Ads: rewarded video closed");
            onClosed?.Invoke();
        }
    }
}
