using System;

/// <summary>
/// One song of the remote config. Sizes are in bytes; the file names come from id and name (see
/// AssetsDownload.getMusicFilename).
/// </summary>
[Serializable]
public class AssetMusicData {
    public int id;
    public string name;
    public long song_size;
    public long beat_size;
    public bool is_free_unlock;
}
