namespace DataManager {
    /// <summary>
    /// Which characters are unlocked, and the chosen one (-1 for a random character on each
    /// play, the choice of a new player). UserModel mirrors both; GameValue.CharacterSelected
    /// reads and writes the same choice.
    /// </summary>
    public static class DataCharacter {
        private const string KEY_UNLOCKED = "character_unlocked_";
        private const string KEY_SELECTED = "character_selected";
        private const int DEFAULT_SELECTED = -1;

        public static bool isUnlocked(int id) {
            return DataHelper.GetBool(KEY_UNLOCKED + id, false);
        }

        public static void SetUnlock(int id, bool value) {
            DataHelper.SetSyncedBool(KEY_UNLOCKED + id, false, value);
        }

        public static int GetSelected() {
            return DataHelper.GetInt(KEY_SELECTED, DEFAULT_SELECTED);
        }

        public static void SetSelected(int id) {
            DataHelper.SetSyncedInt(KEY_SELECTED, DEFAULT_SELECTED, id);
        }
    }
}
