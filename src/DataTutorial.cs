namespace DataManager {
    /// <summary>
    /// One-time flags: whether the first gift has been taken (the countdowns wait for it), whether
    /// the share hint has been shown, and whether the play tutorial is still due (true for a new
    /// player). UserModel mirrors the tutorial as is_done_tutorial.
    /// </summary>
    public static class DataTutorial {
        private const string KEY_FIRST_GIFT = "tutorial_first_gift";
        private const string KEY_SHARE = "tutorial_share";
        private const string KEY_TUTORIAL_PLAY = "tutorial_play";

        public static bool GetFirstGift() {
            return DataHelper.GetBool(KEY_FIRST_GIFT, false);
        }

        public static void SetFirstGift(bool value) {
            DataHelper.SetBool(KEY_FIRST_GIFT, value);
        }

        public static bool GetShare() {
            return DataHelper.GetBool(KEY_SHARE, false);
        }

        public static void SetShare(bool value) {
            DataHelper.SetBool(KEY_SHARE, value);
        }

        public static bool GetTutorialPlay() {
            return DataHelper.GetBool(KEY_TUTORIAL_PLAY, true);
        }

        public static void SetTutorialPlay(bool value) {
            DataHelper.SetSyncedBool(KEY_TUTORIAL_PLAY, true, value);
        }
    }
}
