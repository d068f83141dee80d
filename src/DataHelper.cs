using UnityEngine;

namespace DataManager {
    /// <summary>
    /// Typed access to PlayerPrefs. Bools are stored as 1 and 0.
    /// </summary>
    public static class DataHelper {
        public static bool GetBool(string key, bool defaultValue) {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value) {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static int GetInt(string key) {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue) {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value) {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// For a value that UserModel mirrors: writes it and, when it differs from what was stored
        /// (a missing key holding defaultValue), marks UserModel changed so that the next
        /// SyncManager.Set uploads it.
        /// </summary>
        public static void SetSyncedBool(string key, bool defaultValue, bool value) {
            if (GetBool(key, defaultValue) != value) {
                UserModel.IsDataChanged = true;
            }
            SetBool(key, value);
        }

        public static void SetSyncedInt(string key, int defaultValue, int value) {
            if (GetInt(key, defaultValue) != value) {
                UserModel.IsDataChanged = true;
            }
            SetInt(key, value);
        }

        /// <summary>
        /// A missing key reads as an empty string.
        /// </summary>
        public static string GetString(string key) {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        /// <summary>
        /// Null is stored as an empty string.
        /// </summary>
        public static void SetString(string key, string value) {
            PlayerPrefs.SetString(key, value ?? string.Empty);
        }
    }
}
