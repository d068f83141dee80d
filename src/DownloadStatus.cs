using UnityEngine;

/// <summary>
/// The file AssetsDownload is downloading now: its place in the queue, its request, URL and
/// declared size in bytes.
/// </summary>
public class DownloadStatus {
    public int Index;
    public WWW www;
    public string URL;
    public long Size;
}
