using System;
using System.Collections.Generic;

/// <summary>
/// The remote config, assets_bundle.json, as AssetsDownload reads it. A zero or empty value means
/// "keep the game's default". The lists and parts are never null on a new instance.
/// </summary>
[Serializable]
public class AssetData {
    public string mail_support;
    public AssetSpinRollRatioData spin_roll_ratio = new AssetSpinRollRatioData();
    public List<AssetCharacterCostData> characterCost = new List<AssetCharacterCostData>();
    public List<AssetMapCostData> mapCost = new List<AssetMapCostData>();
    /// <summary>
    /// Minutes.
    /// </summary>
    public int free_spin_cooldown_max;
    /// <summary>
    /// Minutes.
    /// </summary>
    public int free_gift_cooldown_max;
    public AssetPlatformData ios = new AssetPlatformData();
    public AssetPlatformData android = new AssetPlatformData();
    /// <summary>
    /// How many of the first songs are downloaded; at most music.Count.
    /// </summary>
    public int maximum_download;
    public List<AssetMusicData> music = new List<AssetMusicData>();
}
