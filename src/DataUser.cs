/*
 * Keeps the account's strings in PlayerPrefs under four fixed keys through DataHelper's plain
 * string access, so a missing value reads as an empty string and null is saved as one. None of
 * these setters sets UserModel.IsDataChanged, so changing only these values does not mark the save
 * as changed.
 */
namespace DataManager {
    /// <summary>
    /// The signed-in account: its name, the sign-in network ("FACEBOOK" or "GOOGLE"), its mail,
    /// and the device token that SyncManager stamps on each upload.
    /// </summary>
    public static class DataUser {
        private const string KEY_USERNAME = "user_username";
        private const string KEY_LOGIN_SNS = "user_login_sns";
        private const string KEY_MAIL = "user_mail";
        private const string KEY_TOKEN = "user_token";

        public static string GetUsername() {
            return DataHelper.GetString(KEY_USERNAME);
        }

        public static void SetUsername(string value) {
            DataHelper.SetString(KEY_USERNAME, value);
        }

        public static string GetLoginSNS() {
            return DataHelper.GetString(KEY_LOGIN_SNS);
        }

        public static void SetLoginSNS(string value) {
            DataHelper.SetString(KEY_LOGIN_SNS, value);
        }

        public static string GetMail() {
            return DataHelper.GetString(KEY_MAIL);
        }

        public static void SetMail(string value) {
            DataHelper.SetString(KEY_MAIL, value);
        }

        public static string GetToken() {
            return DataHelper.GetString(KEY_TOKEN);
        }

        /// <summary>
        /// The token reads as an empty string until it is first set, as every key here does.
        /// </summary>
        public static void SetToken(string value) {
            DataHelper.SetString(KEY_TOKEN, value);
        }
    }
}
