using System;
using System.Globalization;

namespace DataManager {
    /// <summary>
    /// The countdowns' saved state: the last times they were measured from (a missing time reads
    /// as now), the seconds left of each, and the free spin and gift flags. Times are stored in the
    /// round-trip format "o", so they read back with their offset.
    /// </summary>
    public static class DataTime {
        private const string TIME_FORMAT = "o";
        private const string KEY_LAST_TIME = "time_last";
        private const string KEY_SPIN_LAST_TIME = "time_spin_last";
        private const string KEY_GIFT_LAST_TIME = "time_gift_last";
        private const string KEY_MUSIC_NOTE_COOLDOWN = "time_music_note_cooldown";
        private const string KEY_SPIN_COOLDOWN = "time_spin_cooldown";
        private const string KEY_GIFT_COOLDOWN = "time_gift_cooldown";
        private const string KEY_SPIN_IS_ANNOUNCED = "time_spin_is_announced";
        private const string KEY_GIFT_FIRST_TIME = "time_gift_first_time";
        private const string KEY_SPIN_FIRST_TIME = "time_spin_first_time";

        #region Last Time
        public static DateTime GetLastTime() {
            return GetTime(KEY_LAST_TIME);
        }

        public static void SetLastTime(DateTime value) {
            SetTime(KEY_LAST_TIME, value);
        }

        public static DateTime GetSpinLastTime() {
            return GetTime(KEY_SPIN_LAST_TIME);
        }

        public static void SetSpinLastTime(DateTime value) {
            SetTime(KEY_SPIN_LAST_TIME, value);
        }

        public static DateTime GetGiftLastTime() {
            return GetTime(KEY_GIFT_LAST_TIME);
        }

        public static void SetGiftLastTime(DateTime value) {
            SetTime(KEY_GIFT_LAST_TIME, value);
        }

        private static DateTime GetTime(string key) {
            DateTime time;
            if (DateTime.TryParseExact(DataHelper.GetString(key), TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time)) {
                return time.Kind == DateTimeKind.Utc ? time.ToLocalTime() : time;
            }
            return DateTime.Now;
        }

        private static void SetTime(string key, DateTime value) {
            DataHelper.SetString(key, value.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
        }
        #endregion

        #region Cooldown
        /// <summary>
        /// Seconds left until the next music note.
        /// </summary>
        public static int GetMusicNote_Cooldown() {
            return DataHelper.GetInt(KEY_MUSIC_NOTE_COOLDOWN);
        }

        public static void SetMusicNote_Cooldown(int seconds) {
            DataHelper.SetInt(KEY_MUSIC_NOTE_COOLDOWN, seconds);
        }

        /// <summary>
        /// Seconds left until the free spin; 0 when it is ready.
        /// </summary>
        public static int GetSpin_Cooldown() {
            return DataHelper.GetInt(KEY_SPIN_COOLDOWN);
        }

        public static void SetSpin_Cooldown(int seconds) {
            DataHelper.SetInt(KEY_SPIN_COOLDOWN, seconds);
        }

        /// <summary>
        /// Seconds left until the free gift; 0 when it is ready.
        /// </summary>
        public static int GetGift_Cooldown() {
            return DataHelper.GetInt(KEY_GIFT_COOLDOWN);
        }

        public static void SetGift_Cooldown(int seconds) {
            DataHelper.SetInt(KEY_GIFT_COOLDOWN, seconds);
        }
        #endregion

        #region Flags
        public static void SetSpin_IsAnnounced(bool value) {
            DataHelper.SetBool(KEY_SPIN_IS_ANNOUNCED, value);
        }

        /// <summary>
        /// Whether the first free gift has been taken; UserModel mirrors it.
        /// </summary>
        public static bool GetGift_FirstTime() {
            return DataHelper.GetBool(KEY_GIFT_FIRST_TIME, false);
        }

        public static void SetGift_FirstTime(bool value) {
            DataHelper.SetSyncedBool(KEY_GIFT_FIRST_TIME, false, value);
        }

        /// <summary>
        /// Whether the first free spin has been taken; UserModel mirrors it.
        /// </summary>
        public static bool GetSpin_FirstTime() {
            return DataHelper.GetBool(KEY_SPIN_FIRST_TIME, false);
        }

        public static void SetSpin_FirstTime(bool value) {
            DataHelper.SetSyncedBool(KEY_SPIN_FIRST_TIME, false, value);
        }
        #endregion
    }
}
