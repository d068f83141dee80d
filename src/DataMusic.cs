/*
 * Keeps each song's unlock, favourite, star and accuracy values in PlayerPrefs under a prefix
 * joined to the song's index, plus one key for the selected song. Every setter writes through
 * DataHelper's synced setters with the same default its getter uses, so UserModel is marked
 * changed only when a value differs from what would be read back.
 */
namespace DataManager {
    /// <summary>
    /// Per-song progress, keyed by the song's index in MusicModel.List, and the selected song.
    /// Song 0 is unlocked for a new player. UserModel mirrors all of it.
    /// </summary>
    public static class DataMusic {
        /// <summary>
        /// Keys are the prefix plus the index, so song 3's stars are stored under "music_star_3".
        /// </summary>
        private const string KEY_UNLOCKED = "music_unlocked_";
        private const string KEY_FAVORITE = "music_favorite_";
        private const string KEY_STAR = "music_star_";
        private const string KEY_ACCURACY = "music_accuracy_";
        private const string KEY_SELECTED = "music_selected";

        public static bool isUnlocked(int id) {
            return DataHelper.GetBool(KEY_UNLOCKED + id, id == 0);
        }

        public static void SetUnlock(int id, bool value) {
            // Marking song 0 unlocked on a fresh install leaves UserModel unmarked, because its
            // missing key already reads as true.
            DataHelper.SetSyncedBool(KEY_UNLOCKED + id, id == 0, value);
        }

        public static bool isFavorite(int id) {
            return DataHelper.GetBool(KEY_FAVORITE + id, false);
        }

        public static void SetFavorite(int id, bool value) {
            DataHelper.SetSyncedBool(KEY_FAVORITE + id, false, value);
        }

        /// <summary>
        /// 0 to 3 stars.
        /// </summary>
        public static int GetStarAchieved(int id) {
            return DataHelper.GetInt(KEY_STAR + id);
        }

        public static void SetStarAchieved(int id, int value) {
            DataHelper.SetSyncedInt(KEY_STAR + id, 0, value);
        }

        /// <summary>
        /// Whole percent, 0 to 100.
        /// </summary>
        public static int GetSongAccuracy(int id) {
            return DataHelper.GetInt(KEY_ACCURACY + id);
        }

        public static void SetSongAccuracy(int id, int value) {
            DataHelper.SetSyncedInt(KEY_ACCURACY + id, 0, value);
        }

        public static int GetSongSelected() {
            // A missing key selects song 0.
            return DataHelper.GetInt(KEY_SELECTED);
        }

        public static void SetSongSelected(int id) {
            DataHelper.SetSyncedInt(KEY_SELECTED, 0, id);
        }
    }
}
