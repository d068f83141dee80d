using Ads;
using UnityEngine;

/// <summary>
/// Keeps one rewarded video loaded through the ad SDK. Callers set the handlers of
/// callbackRewarded on this field before ShowRewardedVideo; they are read when the SDK reports.
/// It is kept across scenes, so the video loaded at start is still there in Home and the shops.
/// </summary>
public class AdManager : SingletonPersistent<AdManager>
{
    public AdRewardedCallback callbackRewarded;

    private bool _isInited = false;

    /// <summary>
    /// Only the first call loads a video. Later calls, from every scene that may show one, do
    /// nothing.
    /// </summary>
    public void Init()
    {
        if (_isInited)
        {
            return;
        }
        _isInited = true;

        LoadRewardedVideo();
    }

    public bool IsRewardedVideoAvailable()
    {
        return RewardedVideoAd.IsLoaded;
    }

    /// <summary>
    /// AdRewardedSuccess runs when the video was watched to its end, AdRewardedFail when it was
    /// closed before, or when there was nothing to show. The next video loads after each close.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (!RewardedVideoAd.IsLoaded)
        {
            Debug.Log("AdManager - no rewarded video to show");
            if (callbackRewarded.AdRewardedFail != null)
            {
                callbackRewarded.AdRewardedFail();
            }
            return;
        }

        bool isRewarded = false;
        RewardedVideoAd.Show(() =>
        {
            isRewarded = true;
            if (callbackRewarded.AdRewardedSuccess != null)
            {
                callbackRewarded.AdRewardedSuccess();
            }
        }, () =>
        {
            if (!isRewarded && callbackRewarded.AdRewardedFail != null)
            {
                callbackRewarded.AdRewardedFail();
            }
            if (callbackRewarded.AdClosed != null)
            {
                callbackRewarded.AdClosed();
            }

            LoadRewardedVideo();
        });
    }

    private void LoadRewardedVideo()
    {
        RewardedVideoAd.Load(Constants.Admob_Rewarded_Video_Android, () =>
        {
            if (callbackRewarded.AdLoaded != null)
            {
                callbackRewarded.AdLoaded();
            }
        }, () =>
        {
            if (callbackRewarded.AdFailedToLoad != null)
            {
                callbackRewarded.AdFailedToLoad();
            }
        });
    }
}
