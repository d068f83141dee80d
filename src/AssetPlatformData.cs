using System;

/// <summary>
/// One platform's links and ad unit ids in the remote config.
/// </summary>
[Serializable]
public class AssetPlatformData {
    public string link_web;
    public string link_store;
    public string more_games;
    public string admob_app_id;
    public string admob_banner;
    public string admob_interstitial;
    public string admob_rewarded_video;
}
