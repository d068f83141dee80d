/*
 * Holds a static list of song records and counts how many are filled. Init appends 100 records
 * whose ID is -1. UpdateSongTotal counts the leading entries that have a real ID into
 * Constants.SongTotal, so filled entries must sit together at the front of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicProperty {
    public int ID;
    public string Name;
    public long MusicSize;
    public long BeatSize;
    public string MusicPath;    
    public string BeatPath;
    public bool IsFreeUnlock;
}

public class MusicModel {
    // Fill the music list with empty placeholder entries
    public static void Init () {
        for (int i = 0; i < 100; i++) {
            MusicProperty prop = new MusicProperty () {
                ID = -1,
                Name = string.Empty,
                MusicSize = 0,
                BeatSize = 0,
                MusicPath = string.Empty,
                BeatPath = string.Empty,
                IsFreeUnlock = false
            };
            List.Add (prop);
        }
    }
    // Load song total from music list
    public static void UpdateSongTotal () {
        int count = 0;
        int realCount = List.Count;
        for (int i = 0; i < realCount; i++) {
            if (List [i].ID != -1) {
                count++;
            } else {
                // Counting stops at the first -1 ID. With IDs 3, 7, -1, 9 the total is 2, and
                // every entry after the first placeholder is ignored.
                break;
            }
        }
        Constants.SongTotal = count;
    }
    public static List<MusicProperty> List = new List<MusicProperty> ();
}
