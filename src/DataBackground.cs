namespace DataManager {
    /// <summary>
    /// The map themes: which are unlocked (theme 0, which costs nothing, from the start) and the
    /// selected one, whose index is also the UI colour index (0 blue, 1 green, 2 purple, 3 red).
    /// UserModel mirrors both.
    /// </summary>
    public static class DataBackground {
        private const string KEY_UNLOCKED = "map_unlocked_";
        private const string KEY_SELECTED = "map_selected";

        public static int getColor() {
            return getMapSelected();
        }

        public static int getMapSelected() {
            return DataHelper.GetInt(KEY_SELECTED);
        }

        public static void setMapSelected(int id) {
            DataHelper.SetSyncedInt(KEY_SELECTED, 0, id);
        }

        public static bool isMapUnlock(int id) {
            return DataHelper.GetBool(KEY_UNLOCKED + id, id == 0);
        }

        public static void setMapUnlock(int id, bool value) {
            DataHelper.SetSyncedBool(KEY_UNLOCKED + id, id == 0, value);
        }
    }
}
