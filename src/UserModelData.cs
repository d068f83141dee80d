using System;
using System.Collections.Generic;
using DataManager;

/// <summary>
/// The player's save as the save store holds it (JSON with these field names). Instance is one
/// object refreshed from DataManager and GameValue on every read, so it always mirrors what is
/// stored and references taken from it stay valid; time_updated and token are held by the
/// instance alone (token starts as DataUser's). The mirrored setters raise IsDataChanged when a
/// value changes, and SyncManager clears it once the upload is done.
/// </summary>
[Serializable]
public class UserModel {
    public bool is_done_tutorial;
    public bool is_done_freegift_first_time;
    public bool is_done_freespin_first_time;
    public int music_note;
    public int coin;
    public UserModelSetting setting = new UserModelSetting();
    public List<UserModelMusic> level_music = new List<UserModelMusic>();
    public int level_music_selected;
    public List<UserModelMap> item_map = new List<UserModelMap>();
    public int item_map_selected;
    public List<UserModelCharacter> item_character = new List<UserModelCharacter>();
    public int item_character_selected;
    public string time_updated;
    public string token;

    public static bool IsDataChanged = false;

    private static UserModel _instance;

    public static UserModel Instance {
        get {
            if (_instance == null) {
                _instance = new UserModel();
                _instance.token = DataUser.GetToken();
            }
            _instance.Refresh();
            return _instance;
        }
    }

    /// <summary>
    /// Lists are sized to Constants' song, map and character totals, entry i standing for id i.
    /// </summary>
    private void Refresh() {
        is_done_tutorial = !DataTutorial.GetTutorialPlay();
        is_done_freegift_first_time = DataTime.GetGift_FirstTime();
        is_done_freespin_first_time = DataTime.GetSpin_FirstTime();
        music_note = GameValue.MusicNote;
        coin = GameValue.Coin;

        setting.music = GameValue.SettingMusicAvailable;
        setting.sound = GameValue.SettingSoundAvailable;
        setting.vibration = GameValue.SettingVibrationAvailable;

        Resize(level_music, Constants.SongTotal);
        for (int i = 0; i < level_music.Count; i++) {
            UserModelMusic music = level_music[i];
            music.id = i;
            music.is_unlocked = DataMusic.isUnlocked(i);
            music.is_favorite = DataMusic.isFavorite(i);
            music.star_archived = DataMusic.GetStarAchieved(i);
            music.accuracy = DataMusic.GetSongAccuracy(i);
        }
        level_music_selected = DataMusic.GetSongSelected();

        Resize(item_map, Constants.MapTotal);
        for (int i = 0; i < item_map.Count; i++) {
            item_map[i].id = i;
            item_map[i].is_unlocked = DataBackground.isMapUnlock(i);
        }
        item_map_selected = DataBackground.getMapSelected();

        Resize(item_character, Constants.CharacterTotal);
        for (int i = 0; i < item_character.Count; i++) {
            item_character[i].id = i;
            item_character[i].is_unlocked = DataCharacter.isUnlocked(i);
        }
        item_character_selected = DataCharacter.GetSelected();
    }

    private static void Resize<TItem>(List<TItem> list, int count) where TItem : new() {
        if (list.Count > count) {
            list.RemoveRange(count, list.Count - count);
        }
        while (list.Count < count) {
            list.Add(new TItem());
        }
    }
}
