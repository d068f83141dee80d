using UnityEngine;
using System.Text;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine.UI;
using DataManager;
#if ITOP_MODULE_FACEBOOK
using Facebook.Unity;
#endif

public static class Constants {
    public static int SongTotal = 34;
    public static int MapTotal = 4;
    public static int CharacterTotal = 13;

    #region Setting
    private const string Default_MailSupport = "support@studio.example";
    private static string _MailSupport = string.Empty;

    public static string MailSupport {
        get {
            if (string.IsNullOrEmpty(_MailSupport)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_MailSupport"))) {
                    _MailSupport = DataHelper.GetString("_MailSupport");
                } else {
                    _MailSupport = Default_MailSupport;
                }
            }
            return _MailSupport;
        }
        set {
            _MailSupport = value;
            DataHelper.SetString("_MailSupport", value);
        }
    }

    private const string Default_MoreGame_iOS = "https://www.google.com.vn";
    private static string _MoreGame_iOS = string.Empty;

    public static string MoreGame_iOS {
        get {
            if (string.IsNullOrEmpty(_MoreGame_iOS)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_MoreGame_iOS"))) {
                    _MoreGame_iOS = DataHelper.GetString("_MoreGame_iOS");
                } else {
                    _MoreGame_iOS = Default_MoreGame_iOS;
                }
            }
            return _MoreGame_iOS;
        }
        set {
            _MoreGame_iOS = value;
            DataHelper.SetString("_MoreGame_iOS", value);
        }
    }

    private const string Default_LinkWeb_iOS = "https://www.google.com.vn";
    private static string _LinkWeb_iOS = string.Empty;

    public static string LinkWeb_iOS {
        get {
            if (string.IsNullOrEmpty(_LinkWeb_iOS)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_LinkWeb_iOS"))) {
                    _LinkWeb_iOS = DataHelper.GetString("_LinkWeb_iOS");
                } else {
                    _LinkWeb_iOS = Default_LinkWeb_iOS;
                }
            }
            return _LinkWeb_iOS;
        }
        set {
            _LinkWeb_iOS = value;
            DataHelper.SetString("_LinkWeb_iOS", value);
        }
    }

    private const string Default_LinkStore_iOS = "https://www.google.com.vn";
    private static string _LinkStore_iOS = string.Empty;

    public static string LinkStore_iOS {
        get {
            if (string.IsNullOrEmpty(_LinkStore_iOS)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_LinkStore_iOS"))) {
                    _LinkStore_iOS = DataHelper.GetString("_LinkStore_iOS");
                } else {
                    _LinkStore_iOS = Default_LinkStore_iOS;
                }
            }
            return _LinkStore_iOS;
        }
        set {
            _LinkStore_iOS = value;
            DataHelper.SetString("_LinkStore_iOS", value);
        }
    }

    private const string Default_Admob_AppID_iOS = "YOUR_ADMOB_APP_ID_IOS";
    private static string _Admob_AppID_iOS = string.Empty;

    public static string Admob_AppID_iOS {
        get {
            if (string.IsNullOrEmpty(_Admob_AppID_iOS)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_AppID_iOS"))) {
                    _Admob_AppID_iOS = DataHelper.GetString("_Admob_AppID_iOS");
                } else {
                    _Admob_AppID_iOS = Default_Admob_AppID_iOS;
                }
            }
            return _Admob_AppID_iOS;
        }
        set {
            _Admob_AppID_iOS = value;
            DataHelper.SetString("_Admob_AppID_iOS", value);
        }
    }

    private const string Default_Admob_Banner_iOS = "YOUR_ADMOB_BANNER_ID_IOS";
    private static string _Admob_Banner_iOS = string.Empty;

    public static string Admob_Banner_iOS {
        get {
            if (string.IsNullOrEmpty(_Admob_Banner_iOS)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_Banner_iOS"))) {
                    _Admob_Banner_iOS = DataHelper.GetString("_Admob_Banner_iOS");
                } else {
                    _Admob_Banner_iOS = Default_Admob_Banner_iOS;
                }
            }
            return _Admob_Banner_iOS;
        }
        set {
            _Admob_Banner_iOS = value;
            DataHelper.SetString("_Admob_Banner_iOS", value);
        }
    }

    private const string Default_Admob_Interstitial_iOS = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";
    private static string _Admob_Interstitial_iOS = string.Empty;

    public static string Admob_Interstitial_iOS {
        get {
            if (string.IsNullOrEmpty(_Admob_Interstitial_iOS)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_Interstitial_iOS"))) {
                    _Admob_Interstitial_iOS = DataHelper.GetString("_Admob_Interstitial_iOS");
                } else {
                    _Admob_Interstitial_iOS = Default_Admob_Interstitial_iOS;
                }
            }
            return _Admob_Interstitial_iOS;
        }
        set {
            _Admob_Interstitial_iOS = value;
            DataHelper.SetString("_Admob_Interstitial_iOS", value);
        }
    }

    private const string Default_Admob_Rewarded_Video_iOS = "YOUR_ADMOB_REWARDED_VIDEO_ID_IOS";
    private static string _Admob_Rewarded_Video_iOS = string.Empty;

    public static string Admob_Rewarded_Video_iOS {
        get {
            if (string.IsNullOrEmpty(_Admob_Rewarded_Video_iOS)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_Rewarded_Video_iOS"))) {
                    _Admob_Rewarded_Video_iOS = DataHelper.GetString("_Admob_Rewarded_Video_iOS");
                } else {
                    _Admob_Rewarded_Video_iOS = Default_Admob_Rewarded_Video_iOS;
                }
            }
            return _Admob_Rewarded_Video_iOS;
        }
        set {
            _Admob_Rewarded_Video_iOS = value;
            DataHelper.SetString("_Admob_Rewarded_Video_iOS", value);
        }
    }

    private const string Default_MoreGame_Android = "market://search?q=pub:\"Example+Studio\"";
    private static string _MoreGame_Android = string.Empty;

    public static string MoreGame_Android {
        get {
            if (string.IsNullOrEmpty(_MoreGame_Android)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_MoreGame_Android"))) {
                    _MoreGame_Android = DataHelper.GetString("_MoreGame_Android");
                } else {
                    _MoreGame_Android = Default_MoreGame_Android;
                }
            }
            return _MoreGame_Android;
        }
        set {
            _MoreGame_Android = value;
            DataHelper.SetString("_MoreGame_Android", value);
        }
    }

    private const string Default_LinkWeb_Android = "https://www.google.com.vn";
    private static string _LinkWeb_Android = string.Empty;

    public static string LinkWeb_Android {
        get {
            if (string.IsNullOrEmpty(_LinkWeb_Android)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_LinkWeb_Android"))) {
                    _LinkWeb_Android = DataHelper.GetString("_LinkWeb_Android");
                } else {
                    _LinkWeb_Android = Default_LinkWeb_Android;
                }
            }
            return _LinkWeb_Android;
        }
        set {
            _LinkWeb_Android = value;
            DataHelper.SetString("_LinkWeb_Android", value);
        }
    }

    private const string Default_LinkStore_Android = "market://details?id=com.examplestudio.dancingballs";
    private static string _LinkStore_Android = string.Empty;

    public static string LinkStore_Android {
        get {
            if (string.IsNullOrEmpty(_LinkStore_Android)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_LinkStore_Android"))) {
                    _LinkStore_Android = DataHelper.GetString("_LinkStore_Android");
                } else {
                    _LinkStore_Android = Default_LinkStore_Android;
                }
            }
            return _LinkStore_Android;
        }
        set {
            _LinkStore_Android = value;
            DataHelper.SetString("_LinkStore_Android", value);
        }
    }

    private const string Default_Admob_AppID_Android = "YOUR_ADMOB_APP_ID_ANDROID";
    private static string _Admob_AppID_Android = string.Empty;

    public static string Admob_AppID_Android {
        get {
            if (string.IsNullOrEmpty(_Admob_AppID_Android)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_AppID_Android"))) {
                    _Admob_AppID_Android = DataHelper.GetString("_Admob_AppID_Android");
                } else {
                    _Admob_AppID_Android = Default_Admob_AppID_Android;
                }
            }
            return _Admob_AppID_Android;
        }
        set {
            _Admob_AppID_Android = value;
            DataHelper.SetString("_Admob_AppID_Android", value);
        }
    }

    private const string Default_Admob_Banner_Android = "YOUR_ADMOB_BANNER_ID_ANDROID";
    private static string _Admob_Banner_Android = string.Empty;

    public static string Admob_Banner_Android {
        get {
            if (string.IsNullOrEmpty(_Admob_Banner_Android)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_Banner_Android"))) {
                    _Admob_Banner_Android = DataHelper.GetString("_Admob_Banner_Android");
                } else {
                    _Admob_Banner_Android = Default_Admob_Banner_Android;
                }
            }
            return _Admob_Banner_Android;
        }
        set {
            _Admob_Banner_Android = value;
            DataHelper.SetString("_Admob_Banner_Android", value);
        }
    }

    private const string Default_Admob_Interstitial_Android = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";
    private static string _Admob_Interstitial_Android = string.Empty;

    public static string Admob_Interstitial_Android {
        get {
            if (string.IsNullOrEmpty(_Admob_Interstitial_Android)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_Interstitial_Android"))) {
                    _Admob_Interstitial_Android = DataHelper.GetString("_Admob_Interstitial_Android");
                } else {
                    _Admob_Interstitial_Android = Default_Admob_Interstitial_Android;
                }
            }
            return _Admob_Interstitial_Android;
        }
        set {
            _Admob_Interstitial_Android = value;
            DataHelper.SetString("_Admob_Interstitial_Android", value);
        }
    }

    private const string Default_Admob_Rewarded_Video_Android = "YOUR_ADMOB_REWARDED_VIDEO_ID_ANDROID";
    private static string _Admob_Rewarded_Video_Android = string.Empty;

    public static string Admob_Rewarded_Video_Android {
        get {
            if (string.IsNullOrEmpty(_Admob_Rewarded_Video_Android)) {
                if (!string.IsNullOrEmpty(DataHelper.GetString("_Admob_Rewarded_Video_Android"))) {
                    _Admob_Rewarded_Video_Android = DataHelper.GetString("_Admob_Rewarded_Video_Android");
                } else {
                    _Admob_Rewarded_Video_Android = Default_Admob_Rewarded_Video_Android;
                }
            }
            return _Admob_Rewarded_Video_Android;
        }
        set {
            _Admob_Rewarded_Video_Android = value;
            DataHelper.SetString("_Admob_Rewarded_Video_Android", value);
        }
    }

    #endregion

    #region Spin

    private const int Default_SpinRollRatio_Miss = 70;
    private const int Default_SpinRollRatio_MusicNote = 50;
    private const int Default_SpinRollRatio_Coin_50 = 70;
    private const int Default_SpinRollRatio_Coin_100 = 70;
    private const int Default_SpinRollRatio_Coin_500 = 50;
    private const int Default_SpinRollRatio_Character = 40;
    private static int _SpinRollRatio_Miss = 0;
    private static int _SpinRollRatio_MusicNote = 0;
    private static int _SpinRollRatio_Coin_50 = 0;
    private static int _SpinRollRatio_Coin_100 = 0;
    private static int _SpinRollRatio_Coin_500 = 0;
    private static int _SpinRollRatio_Character = 0;
    public static int SpinRollRatio_Miss {
        get {
            if (_SpinRollRatio_Miss == 0) {
                if (DataHelper.GetInt("_SpinRollRatio_Miss", 0) != 0) {
                    _SpinRollRatio_Miss = DataHelper.GetInt("_SpinRollRatio_Miss");
                } else {
                    _SpinRollRatio_Miss = Default_SpinRollRatio_Miss;
                }
            }
            return _SpinRollRatio_Miss;
        }
        set {
            _SpinRollRatio_Miss = value;
            DataHelper.SetInt("_SpinRollRatio_Miss", value);
        }
    }
    public static int SpinRollRatio_MusicNote {
        get {
            if (_SpinRollRatio_MusicNote == 0) {
                if (DataHelper.GetInt("_SpinRollRatio_MusicNote", 0) != 0) {
                    _SpinRollRatio_MusicNote = DataHelper.GetInt("_SpinRollRatio_MusicNote");
                } else {
                    _SpinRollRatio_MusicNote = Default_SpinRollRatio_MusicNote;
                }
            }
            return _SpinRollRatio_MusicNote;
        }
        set {
            _SpinRollRatio_MusicNote = value;
            DataHelper.SetInt("_SpinRollRatio_MusicNote", value);
        }
    }
    public static int SpinRollRatio_Coin_50 {
        get {
            if (_SpinRollRatio_Coin_50 == 0) {
                if (DataHelper.GetInt("_SpinRollRatio_Coin_50", 0) != 0) {
                    _SpinRollRatio_Coin_50 = DataHelper.GetInt("_SpinRollRatio_Coin_50");
                } else {
                    _SpinRollRatio_Coin_50 = Default_SpinRollRatio_Coin_50;
                }
            }
            return _SpinRollRatio_Coin_50;
        }
        set {
            _SpinRollRatio_Coin_50 = value;
            DataHelper.SetInt("_SpinRollRatio_Coin_50", value);
        }
    }
    public static int SpinRollRatio_Coin_100 {
        get {
            if (_SpinRollRatio_Coin_100 == 0) {
                if (DataHelper.GetInt("_SpinRollRatio_Coin_100", 0) != 0) {
                    _SpinRollRatio_Coin_100 = DataHelper.GetInt("_SpinRollRatio_Coin_100");
                } else {
                    _SpinRollRatio_Coin_100 = Default_SpinRollRatio_Coin_100;
                }
            }
            return _SpinRollRatio_Coin_100;
        }
        set {
            _SpinRollRatio_Coin_100 = value;
            DataHelper.SetInt("_SpinRollRatio_Coin_100", value);
        }
    }
    public static int SpinRollRatio_Coin_500 {
        get {
            if (_SpinRollRatio_Coin_500 == 0) {
                if (DataHelper.GetInt("_SpinRollRatio_Coin_500", 0) != 0) {
                    _SpinRollRatio_Coin_500 = DataHelper.GetInt("_SpinRollRatio_Coin_500");
                } else {
                    _SpinRollRatio_Coin_500 = Default_SpinRollRatio_Coin_500;
                }
            }
            return _SpinRollRatio_Coin_500;
        }
        set {
            _SpinRollRatio_Coin_500 = value;
            DataHelper.SetInt("_SpinRollRatio_Coin_500", value);
        }
    }
    public static int SpinRollRatio_Character {
        get {
            if (_SpinRollRatio_Character == 0) {
                if (DataHelper.GetInt("_SpinRollRatio_Character", 0) != 0) {
                    _SpinRollRatio_Character = DataHelper.GetInt("_SpinRollRatio_Character");
                } else {
                    _SpinRollRatio_Character = Default_SpinRollRatio_Character;
                }
            }
            return _SpinRollRatio_Character;
        }
        set {
            _SpinRollRatio_Character = value;
            DataHelper.SetInt("_SpinRollRatio_Character", value);
        }
    }

    #endregion

    #region Free Rewards
    private const int Default_FreeSpin_MinuteCountdown_Max = 15;
    private static int _FreeSpin_MinuteCountdown_Max = 0;

    public static int FreeSpin_MinuteCountdown_Max {
        get {
            if (_FreeSpin_MinuteCountdown_Max == 0) {
                if (DataHelper.GetInt("_FreeSpin_MinuteCountdown_Max", 0) != 0) {
                    _FreeSpin_MinuteCountdown_Max = DataHelper.GetInt("_FreeSpin_MinuteCountdown_Max");
                } else {
                    _FreeSpin_MinuteCountdown_Max = Default_FreeSpin_MinuteCountdown_Max;
                }
            }
            return _FreeSpin_MinuteCountdown_Max;
        }
        set {
            _FreeSpin_MinuteCountdown_Max = value;
            DataHelper.SetInt("_FreeSpin_MinuteCountdown_Max", value);
        }
    }

    private const int Default_FreeGift_MinuteCountdown_Max = 15;
    private static int _FreeGift_MinuteCountdown_Max = 0;

    public static int FreeGift_MinuteCountdown_Max {
        get {
            if (_FreeGift_MinuteCountdown_Max == 0) {
                if (DataHelper.GetInt("_FreeGift_MinuteCountdown_Max", 0) != 0) {
                    _FreeGift_MinuteCountdown_Max = DataHelper.GetInt("_FreeGift_MinuteCountdown_Max");
                } else {
                    _FreeGift_MinuteCountdown_Max = Default_FreeGift_MinuteCountdown_Max;
                }
            }
            return _FreeGift_MinuteCountdown_Max;
        }
        set {
            _FreeGift_MinuteCountdown_Max = value;
            DataHelper.SetInt("_FreeGift_MinuteCountdown_Max", value);
        }
    }
    #endregion

    #region Store

    public readonly static int[] Default_CharaterCost = {
        200,
        350,
        500,
        1000,
        1000,
        1000,
        1000,
        2000,
        2000,
        2000,
        2000,
        3000,
        3000
    };
    public static List<AssetCharacterCostData> _CharaterCost = new List<AssetCharacterCostData>() {
    };
    public static List<AssetCharacterCostData> CharacterCost {
        set {
            _CharaterCost = value;
            int count = _CharaterCost.Count;
            for (int i = 0; i < count; i++) {
                DataHelper.SetInt("_CharaterCost_" + i, _CharaterCost[i].cost);
            }
        }
    }

    public static int GetCharacterCost(int index) {
        if (index == -1) return 0;
        if (_CharaterCost.Count == 0) {
            if (DataHelper.GetInt("_CharaterCost_" + index, 0) != 0) {
                return DataHelper.GetInt("_CharaterCost_" + index);
            } else if (index >= 0 && index < Default_CharaterCost.Length) {
                return Default_CharaterCost[index];
            } else {
                Debug.LogError("Character index is incorrected! Index = " + index);
                return 0;
            }
        } else {
            if (index >= 0 && index < _CharaterCost.Count) {
                return _CharaterCost[index].cost;
            } else {
                Debug.LogError("Character index is incorrected! Index = " + index);
                return 0;
            }
        }

    }

    public readonly static int[] Default_MapCost = {
        0,
        500,
        1,
        2
    };
    public static List<AssetMapCostData> _MapCost = new List<AssetMapCostData>() {
    };
    public static List<AssetMapCostData> MapCost {
        set {
            _MapCost = value;
            int count = _MapCost.Count;
            for (int i = 0; i < count; i++) {
                DataHelper.SetInt("_MapCost_" + i, _MapCost[i].cost);
            }
        }
    }

    public static int GetMapCost(int index) {
        if (_MapCost.Count == 0) {
            if (DataHelper.GetInt("_MapCost_" + index, 0) != 0) {
                return DataHelper.GetInt("_MapCost_" + index);
            } else if (index >= 0 && index < Default_MapCost.Length) {
                return Default_MapCost[index];
            } else {
                Debug.LogError("Map index is incorrected! Index = " + index);
                return 0;
            }
        } else {
            if (index >= 0 && index < _MapCost.Count) {
                return _MapCost[index].cost;
            } else {
                Debug.LogError("Map index is incorrected! Index = " + index);
                return 0;
            }
        }

    }
    #endregion
}
