/*
 * Keeps the player's saved progress in step with an online copy stored under the player's email.
 * Get downloads the stored JSON into _model_from_server. Depending on its time stamp, its token
 * and whether a local data file exists, Get then either uploads local data at once, or applies the
 * server copy through MergeData or GetFullData and uploads the result with this device's token.
 * Set uploads only when local data has changed and the last seen server copy carries this device's
 * token. Email, URL and Token are filled lazily by CheckEmailValid and CheckToken.
 */
using UnityEngine;
using System.Collections;
using DataManager;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class SyncManager {
    /// <summary>
    /// ModifyURL appends the encoded email and .json to this prefix.
    /// </summary>
    private const string URL_SYNTAX = "https://sync-storage.example/user_data/";
    public static string URL;
    public static string Email;
    public static string Token;
    /// <summary>
    /// The copy last downloaded by Get, which starts empty. Its token is also overwritten after
    /// uploads, so that Set's later comparison with this device's Token succeeds.
    /// </summary>
    static UserModel _model_from_server = new UserModel();

    static void AskSync (bool isMerge, UnityAction callbackSyncDone = null) {
        SyncAndShow (isMerge, callbackSyncDone);
    }

    /// <summary>
    /// Blocks gestures, shows the sync loading screen and applies the server data at once. After a
    /// fixed 2-second delay it restores input, refreshes the open scene and runs callbackSyncDone.
    /// The delay does not depend on how long the apply took.
    /// </summary>
    static void SyncAndShow (bool isMerge, UnityAction callbackSyncDone = null) {
        Gestures.Disable ();
        Popup.IgnoreSoundOneTime = true;
        LoadingController.ActiveSync ();
        if (!isMerge) {
            GetFullData ();
        } else {
            MergeData ();
        }
        GameManager.Instance.StartCoroutine (MonoHelper.DoSomething (2f, delegate {
            Gestures.Enable ();
            Popup.IgnoreSoundOneTime = true;
            LoadingController.Deactive (null);
            // Only the Home, Shop Map and Shop Character scenes are refreshed here. Other scenes
            // get no refresh.
            switch (SceneManager.GetActiveScene ().name) {
                case "Home":
                    HomeScene.Instance.ReloadScrollData ();
                    SettingController.Resetting ();
                    break;
                case "Shop Map":
                    ShopMapScene.Instance.Resetting ();
                    break;
                case "Shop Character":
                    ShopCharacterScene.Instance.Resetting ();
                    break;
            }
            if (callbackSyncDone != null) {
                callbackSyncDone ();
            }
        }));
    }

    /// <summary>
    /// Combines the two copies. A flag set on either side stays set, counts and scores take the
    /// larger value, selections take the server's value, and settings are left alone. Each change
    /// is written both to UserModel.Instance and to the local stores through the Data classes.
    /// </summary>
    private static void MergeData () {
        UserModel currentData = UserModel.Instance;
        if (_model_from_server.is_done_tutorial) {
            currentData.is_done_tutorial = true;
            DataTutorial.SetTutorialPlay (!currentData.is_done_tutorial);
        }
        if (_model_from_server.is_done_freegift_first_time) {
            currentData.is_done_freegift_first_time = true;
            DataTime.SetGift_FirstTime (true);
            FreeGift.isReady = true;
        }
        if (_model_from_server.is_done_freespin_first_time) {
            currentData.is_done_freespin_first_time = true;
            DataTime.SetSpin_FirstTime (true);
            FreeSpin.isReady = true;
            FreeSpin.isAnnouncedFreeSpin = true;
        }
        // Notes and coins keep the higher value, so local 120 and server 90 keeps 120.
        // IgnoreSoundOneTime is set only when the server value wins.
        if (_model_from_server.music_note > currentData.music_note) {
            currentData.music_note = _model_from_server.music_note;
            NoteObject.IgnoreSoundOneTime = true;
        }
        GameValue.MusicNote = currentData.music_note;
        if (_model_from_server.coin > currentData.coin) {
            currentData.coin = _model_from_server.coin;
            CoinObject.IgnoreSoundOneTime = true;
        }
        GameValue.Coin = currentData.coin;
        // Only songs present in both lists are merged. With 50 local and 40 server entries, songs
        // 40 to 49 keep their local values.
        int count = Math.Min (currentData.level_music.Count, _model_from_server.level_music.Count);
        UserModelMusic currentMusic;
        UserModelMusic serverMusic;
        for (int i = 0; i < count; i++) {
            currentMusic = currentData.level_music [i];
            serverMusic = _model_from_server.level_music [i];
            // is_unlocked
            if (serverMusic.is_unlocked) {
                currentMusic.is_unlocked = true;
                DataMusic.SetUnlock (i, true);
            }
            // is_favorite
            if (serverMusic.is_favorite) {
                currentMusic.is_favorite = true;
                DataMusic.SetFavorite (i, currentMusic.is_favorite);
            }
            // star_achievement
            if (serverMusic.star_archived > currentMusic.star_archived) {
                currentMusic.star_archived = serverMusic.star_archived;
                DataMusic.SetStarAchieved (i, currentMusic.star_archived);
            }
            // precision
            if (serverMusic.accuracy > currentMusic.accuracy) {
                currentMusic.accuracy = serverMusic.accuracy;
                DataMusic.SetSongAccuracy (i, currentMusic.accuracy);
            }
        }
        // Even when merging, the selected song, map and character are taken from the server.
        currentData.level_music_selected = _model_from_server.level_music_selected;
        DataMusic.SetSongSelected (currentData.level_music_selected);

        // Map
        currentData.item_character_selected = _model_from_server.item_character_selected;
        DataCharacter.SetSelected (currentData.item_character_selected);
        // The map and character loops run over the server's count and index the local lists at the
        // same positions, so each local list needs at least as many entries as the server's.
        count = _model_from_server.item_map.Count;
        UserModelMap currentMap;
        UserModelMap serverMap;
        for (int i = 0; i < count; i++) {
            currentMap = currentData.item_map [i];
            serverMap = _model_from_server.item_map [i];
            // is_unlocked
            if (serverMap.is_unlocked) {
                currentMap.is_unlocked = true;
                DataBackground.setMapUnlock (i, true);
            }
        }
        currentData.item_map_selected = _model_from_server.item_map_selected;
        DataBackground.setMapSelected (currentData.item_map_selected);

        // Character
        count = _model_from_server.item_character.Count;
        UserModelCharacter currentCharacter;
        UserModelCharacter serverCharacter;
        for (int i = 0; i < count; i++) {
            currentCharacter = currentData.item_character [i];
            serverCharacter = _model_from_server.item_character [i];
            // is_unlocked
            if (serverCharacter.is_unlocked) {
                currentCharacter.is_unlocked = true;
                DataCharacter.SetUnlock (i, true);
            }
        }
    }

    /// <summary>
    /// Replaces local progress with the server copy. Song, map and character data, the selections
    /// and the music, sound and vibration settings are all overwritten, so a false value on the
    /// server clears a local true. The tutorial, first-gift and first-spin flags are the exception:
    /// they are only ever set, never cleared.
    /// </summary>
    private static void GetFullData () {
        UserModel currentData = UserModel.Instance;
        if (_model_from_server.is_done_tutorial) {
            currentData.is_done_tutorial = true;
            DataTutorial.SetTutorialPlay (!currentData.is_done_tutorial);
        }
        if (_model_from_server.is_done_freegift_first_time) {
            currentData.is_done_freegift_first_time = true;
            DataTime.SetGift_FirstTime (true);
            FreeGift.isReady = true;
        }
        if (_model_from_server.is_done_freespin_first_time) {
            currentData.is_done_freespin_first_time = true;
            DataTime.SetSpin_FirstTime (true);
            FreeSpin.isReady = true;
            FreeSpin.isAnnouncedFreeSpin = true;
        }
        // Compares before overwriting, so IgnoreSoundOneTime is set only when the value actually
        // changes.
        if (currentData.music_note != _model_from_server.music_note) {
            NoteObject.IgnoreSoundOneTime = true;
        }
        currentData.music_note = _model_from_server.music_note;
        GameValue.MusicNote = currentData.music_note;
        if (currentData.coin != _model_from_server.coin) {
            CoinObject.IgnoreSoundOneTime = true;
        }
        currentData.coin = _model_from_server.coin;
        GameValue.Coin = currentData.coin;
        currentData.setting.music = _model_from_server.setting.music;
        currentData.setting.sound = _model_from_server.setting.sound;
        currentData.setting.vibration = _model_from_server.setting.vibration;
        GameValue.SettingMusicAvailable = currentData.setting.music;
        GameValue.SettingSoundAvailable = currentData.setting.sound;
        GameValue.SettingVibrationAvailable = currentData.setting.vibration;

        // Runs over the server's song count and indexes the local list at the same positions.
        int count = _model_from_server.level_music.Count;
        for (int i = 0; i < count; i++) {
            UserModelMusic currentMusic = currentData.level_music [i];
            currentMusic.is_unlocked = _model_from_server.level_music [i].is_unlocked;
            currentMusic.is_favorite = _model_from_server.level_music [i].is_favorite;
            currentMusic.star_archived = _model_from_server.level_music [i].star_archived;
            currentMusic.accuracy = _model_from_server.level_music [i].accuracy;
            DataMusic.SetUnlock (i, currentMusic.is_unlocked);
            DataMusic.SetFavorite (i, currentMusic.is_favorite);
            DataMusic.SetStarAchieved (i, currentMusic.star_archived);
            DataMusic.SetSongAccuracy (i, currentMusic.accuracy);
        }
        currentData.level_music_selected = _model_from_server.level_music_selected;
        DataMusic.SetSongSelected (currentData.level_music_selected);
        count = _model_from_server.item_map.Count;
        for (int i = 0; i < count; i++) {
            currentData.item_map [i].is_unlocked = _model_from_server.item_map [i].is_unlocked;
            DataBackground.setMapUnlock (i, currentData.item_map [i].is_unlocked);
        }
        currentData.item_map_selected = _model_from_server.item_map_selected;
        DataBackground.setMapSelected (currentData.item_map_selected);
        count = _model_from_server.item_character.Count;
        for (int i = 0; i < count; i++) {
            currentData.item_character [i].is_unlocked = _model_from_server.item_character [i].is_unlocked;
            DataCharacter.SetUnlock (i, currentData.item_character [i].is_unlocked);
        }
        currentData.item_character_selected = _model_from_server.item_character_selected;
        DataCharacter.SetSelected (currentData.item_character_selected);
    }

    /// <summary>
    /// Gets the synced data from the server.
    /// </summary>
    public static void Get (bool isFirstLaunch = false) {
        // Downloads only when an email is known and a network is reachable. Otherwise nothing
        // happens and no callback runs.
        if (CheckEmailValid () && Application.internetReachability != NetworkReachability.NotReachable) {
            GameManager.Instance.StartCoroutine (GetJsonData (URL, json => {
                _model_from_server = JsonConvert.DeserializeObject<UserModel> (json);
                // A record without a time stamp or token is treated as never synced, and local
                // data is uploaded unchanged. A failed download takes the same path.
                bool isTimeUpdatedEmpty = string.IsNullOrEmpty (_model_from_server.time_updated);
                bool isTokenEmpty = string.IsNullOrEmpty (_model_from_server.token);
                if (isTimeUpdatedEmpty || isTokenEmpty) {
                    PushInstantUpdateData ();
                } else if (!isTimeUpdatedEmpty && !isTokenEmpty) {
                    DateTime dt;
                    if (DateTime.TryParse (_model_from_server.time_updated, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) {
                        // Only a stored time earlier than this device's clock leads to a sync. A
                        // later time stamp causes neither a sync nor an upload.
                        if (DateTime.Now > dt) {
                            CheckToken ();

                            // A matching token means this device made the last upload, so a sync
                            // happens only on first launch. A different token means another device
                            // wrote since then, so a sync always happens. In both cases an
                            // existing local data file selects merging, otherwise the server copy
                            // replaces local data. The callback then uploads the result with this
                            // device's token.
                            if (Token == _model_from_server.token) {
                                if (isFirstLaunch) {
                                    if (AwsS3Manager.Instance.IsLocalDataFileExist ()) {
                                        AskSync (true, () => {
                                            _model_from_server.token = Token;
                                            PushInstantUpdateData ();
                                        });
                                    } else {
                                        AskSync (false, () => {
                                            _model_from_server.token = Token;
                                            PushInstantUpdateData ();
                                        });
                                    }
                                }
                            } else {
                                // another device using this account
                                if (AwsS3Manager.Instance.IsLocalDataFileExist ()) {
                                    AskSync (true, () => {
                                        _model_from_server.token = Token;
                                        PushInstantUpdateData ();
                                    });
                                } else {
                                    AskSync (false, () => {
                                        _model_from_server.token = Token;
                                        PushInstantUpdateData ();
                                    });
                                }
                            }
                        }
                    } else {
                        // A time stamp that cannot be parsed is handled like a missing one, and
                        // local data is uploaded.
                        PushInstantUpdateData();
                    }
                }
            }, () => {
                PushInstantUpdateData ();
            }));
        }
    }

    /// <summary>
    /// Uploads the current data onto the server.
    /// </summary>
    public static void Set () {
        if (UserLogin.Profile.IsValidToFakeLogin == false)
        {
            return;
        }

        // push to sync when user are changed their data 
        if (UserModel.IsDataChanged == true) {
            if (CheckEmailValid () && Application.internetReachability != NetworkReachability.NotReachable) {
                CheckToken ();
                // Uploads only while the last seen server copy carries this device's token. After
                // another device writes, Set does nothing until Get syncs and uploads again, which
                // restores the match.
                if (Token == _model_from_server.token) {
                    // Written with the invariant culture so that Get can parse it back with the
                    // same culture.
                    UserModel.Instance.time_updated = DateTime.Now.ToString (CultureInfo.InvariantCulture);
                    UserModel.Instance.token = Token;
                    // IsDataChanged is cleared inside the callback given to PostDataSync, so it
                    // stays set until that callback runs.
                    AwsS3Manager.Instance.PostDataSync (Email, () => {
                        UserModel.IsDataChanged = false;
                    }, null);                    
                }
            }
        }
    }

    /// <summary>
    /// Skips the token comparison that Set makes. It also stamps _model_from_server with this
    /// token, so later Set calls pass their check.
    /// </summary>
    private static void PushInstantUpdateData () {
        if (CheckEmailValid () && Application.internetReachability != NetworkReachability.NotReachable) {
            CheckToken ();
            UserModel.Instance.time_updated = DateTime.Now.ToString (CultureInfo.InvariantCulture);
            UserModel.Instance.token = Token;
            _model_from_server.token = Token;
            AwsS3Manager.Instance.PostDataSync (Email, () => {
                UserModel.IsDataChanged = false;
            }, null);                    
        }
    }

    /// <summary>
    /// Calls jsonDownloadSuccess only when the request has no error and returned at least one byte.
    /// An error or an empty body calls jsonDownloadFail instead. The request is disposed after
    /// either outcome.
    /// </summary>
    private static IEnumerator GetJsonData (string url, Action<string> jsonDownloadSuccess, Action jsonDownloadFail) {
        WWW www = new WWW (url);
        yield return www;
        if (www.error != null) {
            if (jsonDownloadFail != null) {
                jsonDownloadFail ();
            }
        } else if (www.bytesDownloaded == 0) {
            if (jsonDownloadFail != null) {
                jsonDownloadFail ();
            }
        } else {
            if (www.isDone && www.bytesDownloaded > 0) {
                if (jsonDownloadSuccess != null) {
                    jsonDownloadSuccess (www.text);
                }
            }
        }
        www.Dispose ();
    }

    /// <summary>
    /// Takes Email from the first non-empty source: the cached field, then the login profile, then
    /// stored user data, and the stored value is also copied into the profile. URL is rebuilt only
    /// when Email is first filled. Returns false when all three sources are empty.
    /// </summary>
    private static bool CheckEmailValid () {
        if (string.IsNullOrEmpty (Email)) {
            if (string.IsNullOrEmpty (UserLogin.Profile.Email)) {
                if (!string.IsNullOrEmpty (DataManager.DataUser.GetMail ())) {
                    Email = UserLogin.Profile.Email = DataManager.DataUser.GetMail ();
                    ModifyURL ();
                    return true;
                }
            } else {
                Email = UserLogin.Profile.Email;
                ModifyURL ();
                return true;
            }
            return false;
        }
        return true;
    }

    private static void ModifyURL () {
        // Only an email with exactly one @ produces a URL. name@host becomes the prefix plus
        // name%40host.json, where %40 is the URL encoding of @. Any other email leaves URL
        // unchanged.
        string[] arr = Email.Split (new char[]{ '@' });
        if (arr.Length == 2) {            
            URL = URL_SYNTAX + arr [0] + "%40" + arr [1] + ".json";
        }
    }

    /// <summary>
    /// The token is resolved in order: the cached field, then the stored token. Only when both are
    /// empty is a new ID created, and it is saved so later runs reuse it.
    /// </summary>
    private static void CheckToken () {
        if (string.IsNullOrEmpty (Token)) {
            if (!string.IsNullOrEmpty (DataManager.DataUser.GetToken ())) {
                Token = DataManager.DataUser.GetToken ();
            } else {
                Token = GetDeviceUniqueID ();
                DataManager.DataUser.SetToken (Token);
            }
        }
    }

    private static string GetDeviceUniqueID () {
        string id = SystemInfo.deviceUniqueIdentifier;
        // Falls back to 20 random characters when the platform gives no device ID.
        if (string.IsNullOrEmpty (id)) {
            id = RandomString (20);
        }
        return id;
    }

    private static string RandomString (int length) {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()_+";
        byte[] bytes = new byte[Math.Max (length, 0)];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider ()) {
            rng.GetBytes (bytes);
        }
        // Each random byte picks one of the 48 characters by remainder. For example, byte 200
        // gives 200 % 48 = 8, which is the ninth character.
        return new string (bytes.Select (b => chars [b % chars.Length]).ToArray ());
    }
}
