using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class Supports
{
    /// <summary>
    /// Destroys every child of the parent. As with any Destroy, they are gone at the end of the
    /// frame, not at once.
    /// </summary>
    public static void DeleteChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Loads a downloaded song from the Music folder, where AssetsDownload writes it under its
    /// short file name (for example "00_DanceNightAway.mp3"). The callback gets null when the file
    /// is missing or cannot be read.
    /// </summary>
    public static IEnumerator LoadClipCoroutine(string fileName, Action<AudioClip> callback)
    {
        string path = Application.persistentDataPath + "/Music/" + fileName;

        if (!File.Exists(path))
        {
            Debug.LogError("LoadClipCoroutine - missing: " + path);
            if (callback != null)
            {
                callback(null);
            }
            yield break;
        }

        AudioClip clip = null;
        using (WWW www = new WWW("file://" + path))
        {
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                clip = www.GetAudioClip(false, false);
                if (clip != null)
                {
                    clip.name = fileName;
                }
            }
            else
            {
                Debug.LogError("LoadClipCoroutine - " + path + ": " + www.error);
            }
        }

        if (callback != null)
        {
            callback(clip);
        }
    }
}
