using UnityEngine;
using DataManager;
using EazyTools.SoundManager;

/// <summary>
/// The player's running values. Coin, MusicNote, CharacterSelected and the three settings are kept
/// in PlayerPrefs, read afresh on every get, and mirrored by UserModel; each change of Coin is
/// handed to the live CoinObject, which counts to it. CurrentMusicID and CurrentClip hold the song
/// being previewed for this run only (-1 and null until one is chosen).
/// Sound off silences the sound plug-in, from the start of a run on; music off mutes SongManager.
/// </summary>
public static class GameValue {
    private const string KEY_COIN = "value_coin";
    private const string KEY_MUSIC_NOTE = "value_music_note";
    private const string KEY_SETTING_MUSIC = "setting_music";
    private const string KEY_SETTING_SOUND = "setting_sound";
    private const string KEY_SETTING_VIBRATION = "setting_vibration";

    static GameValue() {
        ApplySound(SettingSoundAvailable);
    }

    #region Wallet
    public static int Coin {
        get {
            return DataHelper.GetInt(KEY_COIN);
        }
        set {
            int change = value - Coin;
            DataHelper.SetSyncedInt(KEY_COIN, 0, value);
            if (change != 0 && !CoinObject.IsNull()) {
                CoinObject.Instance.UpdateValue(change);
            }
        }
    }

    public static int MusicNote {
        get {
            return DataHelper.GetInt(KEY_MUSIC_NOTE);
        }
        set {
            DataHelper.SetSyncedInt(KEY_MUSIC_NOTE, 0, value);
        }
    }
    #endregion

    #region Selection
    /// <summary>
    /// The chosen character's id, or -1 for a random one.
    /// </summary>
    public static int CharacterSelected {
        get {
            return DataCharacter.GetSelected();
        }
        set {
            DataCharacter.SetSelected(value);
        }
    }

    public static int CurrentMusicID = -1;
    public static AudioClip CurrentClip;
    #endregion

    #region Setting
    public static bool SettingMusicAvailable {
        get {
            return DataHelper.GetBool(KEY_SETTING_MUSIC, true);
        }
        set {
            DataHelper.SetSyncedBool(KEY_SETTING_MUSIC, true, value);
            if (!SongManager.IsNull()) {
                SongManager.Instance.source.volume = value ? 1 : 0;
            }
        }
    }

    public static bool SettingSoundAvailable {
        get {
            return DataHelper.GetBool(KEY_SETTING_SOUND, true);
        }
        set {
            DataHelper.SetSyncedBool(KEY_SETTING_SOUND, true, value);
            ApplySound(value);
        }
    }

    public static bool SettingVibrationAvailable {
        get {
            return DataHelper.GetBool(KEY_SETTING_VIBRATION, true);
        }
        set {
            DataHelper.SetSyncedBool(KEY_SETTING_VIBRATION, true, value);
        }
    }

    private static void ApplySound(bool available) {
        SoundManager.globalSoundsVolume = SoundManager.globalUISoundsVolume = available ? 1f : 0f;
    }
    #endregion
}
