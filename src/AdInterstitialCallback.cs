/*
 * Bundles four Action callbacks for interstitial ad loading, load failure, opening and closing.
 */
using System;

public struct AdInterstitialCallback
{
    public Action AdLoaded;
    public Action AdFailedToLoad;
    public Action AdOpening;
    public Action AdClosed;
}
