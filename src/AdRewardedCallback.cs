/*
 * Bundles Action callbacks for rewarded ad load, failure, reward outcome and closing.
 */
using System;

public struct AdRewardedCallback
{
    public Action AdLoaded;
    public Action AdFailedToLoad;
    public Action AdRewardedSuccess;
    public Action AdRewardedFail;
    public Action AdClosed;
}
