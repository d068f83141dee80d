using System;

/// <summary>
/// The free spin's weights, one per reward kind.
/// </summary>
[Serializable]
public class AssetSpinRollRatioData {
    public int miss;
    public int music_note;
    public int coin_50;
    public int coin_100;
    public int coin_500;
    public int character;
}
