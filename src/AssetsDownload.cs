/*
 * Loads a JSON asset manifest, applies its settings and queues missing song files for download.
 * Start creates the Music and Beat folders under persistentDataPath and requests the manifest. A
 * successful response is saved locally; if the request fails, the saved copy is read instead, and
 * with no copy a popup quits the app on OK. The parsed manifest replaces the static Data,
 * overrides Constants and fills MusicModel.List. Missing music and beat files are then fetched one
 * at a time by DownloadAssets while DownloadProgress reads the shared Status and byte counters to
 * report progress, ending in the done, fail or no-need callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using System;
using UnityEngine.Events;

public class AssetsDownload : SingletonPersistent<AssetsDownload>
{
    /// <summary>
    /// Name of the manifest file, saved directly under persistentDataPath so the offline path can
    /// read it back.
    /// </summary>
    private const string ASSET_JSON_STRING = "assets_bundle.json";
    private const string ASSET_DOWNLOAD_URL = "https://storage.example/game-assets/assets_bundle.json";
    private const string ASSET_DOWNLOAD_SYNTAX = "game-assets";

    /// <summary>
    /// Static, so the reference changes for every reader whenever a manifest is parsed.
    /// </summary>
    public static AssetData Data;
    /// <summary>
    /// Written by DownloadAssets for the file in flight and read each frame by DownloadProgress.
    /// </summary>
    public DownloadStatus Status;

    /// <summary>
    /// Invoked only when every queued file was saved.
    /// </summary>
    public Action CallbackDownloadDone;
    /// <summary>
    /// Invoked when a queued file errors or returns no bytes.
    /// </summary>
    public Action CallbackDownloadFail;
    /// <summary>
    /// Invoked when no music or beat file needs fetching.
    /// </summary>
    public Action CallbackDownloadNoNeed;
    /// <summary>
    /// Receives a fraction from 0 to 1 of the queued bytes.
    /// </summary>
    public Action<float> CallbackProgress;

    List<DownloadData> _list_to_download;
    /// <summary>
    /// Grows by the bytes each finished download actually returned.
    /// </summary>
    long _download_current_size;
    /// <summary>
    /// Sum of the sizes the manifest declares for each queued file.
    /// </summary>
    long _download_total_size;

    /// <summary>
    /// Data, Status and the queue are created before the request so the parsing and download steps
    /// have objects to act on.
    /// </summary>
    void Start()
    {
        Data = new AssetData();
        Status = new DownloadStatus();
        _list_to_download = new List<DownloadData>();

        CheckFolders();

        // The folders already exist here, before any queued file is written into them.
        StartCoroutine(GetJsonData(ASSET_DOWNLOAD_URL));
    }

    #region CHECK JSON

    void CheckFolders()
    {
        string file_path = Application.persistentDataPath + "/Music/";
        if (!Directory.Exists(file_path))
        {
            Directory.CreateDirectory(file_path);
        }

        file_path = Application.persistentDataPath + "/Beat/";
        if (!Directory.Exists(file_path))
        {
            Directory.CreateDirectory(file_path);
        }
    }

    /// <summary>
    /// True when an earlier successful fetch left a saved manifest.
    /// </summary>
    bool checkJsonAvailable()
    {
        string path = Application.persistentDataPath + "/" + ASSET_JSON_STRING;
        if (File.Exists(path))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Online and offline branches both run the same sequence after parsing: settings, model, song
    /// total, then ads.
    /// </summary>
    IEnumerator GetJsonData(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.error != null)
        {
            Debug.LogError("AssetsDownload - GetJsonMusicData: " + www.error);
            www.Dispose();

            //Get From Local if Available
            if (checkJsonAvailable())
            {
                Debug.LogError("AssetsDownload - checkJsonAvailable: true");

                ReadJsonOffline();
            }
            else
            {
                Debug.LogError("AssetsDownload - checkJsonAvailable: false");

                // Both popups quit the app on OK; only the wording differs between no connectivity
                // and any other failure.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    //Alert Need To Connect To Internet
                    PopupConfirm.ActiveOK("NO INTERNET", "We need <color=#F2FF00>Internet Connection</color> to download some configures\nat starting <sprite=9>", () =>
                    {
                        Application.Quit();
                    }, string.Empty);
                }
                else
                {
                    //Alert Something Wrong
                    PopupConfirm.ActiveOK("SOMETHING WRONG", "We cannot start game now, please retry! <sprite=15>", () =>
                    {
                        Application.Quit();
                    }, string.Empty);
                }
            }
        }
        else
        {
            // A response with no error but zero bytes is neither saved nor parsed.
            if (www != null && www.bytesDownloaded > 0)
            {
                //Write Json File
                string local_file_path = Application.persistentDataPath + "/" + ASSET_JSON_STRING;
                // FileMode.Create overwrites the previous copy, so a later offline start reads the
                // newest manifest.
                using (FileStream fs = File.Open(local_file_path, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    fs.Write(www.bytes, 0, www.bytes.Length);
                    fs.Close();
                }

                //Get Response
                string response = www.text;

                //Deserialize JSON
                _list_to_download.Clear();
                Data.music.Clear();

                Data.characterCost.Clear();
                Data.mapCost.Clear();

                // Data now refers to a new object built from the JSON text.
                Data = JsonConvert.DeserializeObject<AssetData>(response);

                www.Dispose();
                Resources.UnloadUnusedAssets();

                //Check Remote Setting
                CheckRemoteSetting();

                //Check Model
                CheckModel();

                //Update Song Total
                MusicModel.UpdateSongTotal();

                //Init Ads
                SingletonMono<AdManager>.Instance.Init();
            }
        }
    }

    /// <summary>
    /// Reads the manifest saved by GetJsonData and follows the same steps as the online branch,
    /// without writing anything.
    /// </summary>
    void ReadJsonOffline()
    {
        string local_file_path = Application.persistentDataPath + "/" + ASSET_JSON_STRING;
        string contents = File.ReadAllText(local_file_path);

        //Deserialize JSON
        _list_to_download.Clear();
        Data.music.Clear();

        Data.characterCost.Clear();
        Data.mapCost.Clear();

        Data = JsonConvert.DeserializeObject<AssetData>(contents);

        //Check Remote Setting
        CheckRemoteSetting();

        //Check Model
        CheckModel();

        //Update Song Total
        MusicModel.UpdateSongTotal();

        //Init Ads
        SingletonMono<AdManager>.Instance.Init();
    }

    /// <summary>
    /// Each value overrides Constants only when it is a non-empty string or nonzero number, so an
    /// absent or zero value keeps the existing setting; a ratio cannot be set to 0 from the
    /// manifest.
    /// </summary>
    void CheckRemoteSetting()
    {
        #region GENERAL

        if (!string.IsNullOrEmpty(Data.mail_support))
        {
            Constants.MailSupport = Data.mail_support;
        }

        if (Data.spin_roll_ratio.miss != 0)
        {
            Constants.SpinRollRatio_Miss = Data.spin_roll_ratio.miss;
        }

        if (Data.spin_roll_ratio.music_note != 0)
        {
            Constants.SpinRollRatio_MusicNote = Data.spin_roll_ratio.music_note;
        }

        if (Data.spin_roll_ratio.coin_50 != 0)
        {
            Constants.SpinRollRatio_Coin_50 = Data.spin_roll_ratio.coin_50;
        }

        if (Data.spin_roll_ratio.coin_100 != 0)
        {
            Constants.SpinRollRatio_Coin_100 = Data.spin_roll_ratio.coin_100;
        }

        if (Data.spin_roll_ratio.coin_500 != 0)
        {
            Constants.SpinRollRatio_Coin_500 = Data.spin_roll_ratio.coin_500;
        }

        if (Data.spin_roll_ratio.character != 0)
        {
            Constants.SpinRollRatio_Character = Data.spin_roll_ratio.character;
        }

        // An empty list leaves Constants.CharacterCost as it was.
        if (Data.characterCost.Count > 0)
        {
            if (Data.characterCost[0].id == 0)
            {
                Constants.CharacterCost = Data.characterCost;
            }
            else
            {
                // A free entry with id 0 is put in front when the first id is not 0; ids 1, 2, 3
                // become 0, 1, 2, 3, so each index matches its id.
                Data.characterCost.Insert(0, new AssetCharacterCostData { id = 0, cost = 0 });
                // Constants shares this list object with Data.
                Constants.CharacterCost = Data.characterCost;
            }
        }

        if (Data.mapCost.Count > 0)
        {
            Constants.MapCost = Data.mapCost;
        }

        if (Data.free_spin_cooldown_max != 0)
        {
            Constants.FreeSpin_MinuteCountdown_Max = Data.free_spin_cooldown_max;
        }

        if (Data.free_gift_cooldown_max != 0)
        {
            Constants.FreeGift_MinuteCountdown_Max = Data.free_gift_cooldown_max;
        }

        //Links
        if (!string.IsNullOrEmpty(Data.ios.link_web))
        {
            Constants.LinkWeb_iOS = Data.ios.link_web;
        }

        if (!string.IsNullOrEmpty(Data.ios.link_store))
        {
            Constants.LinkStore_iOS = Data.ios.link_store;
        }

        if (!string.IsNullOrEmpty(Data.ios.more_games))
        {
            Constants.MoreGame_iOS = Data.ios.more_games;
        }

        //iOS
        if (!string.IsNullOrEmpty(Data.ios.admob_app_id))
        {
            Constants.Admob_AppID_iOS = Data.ios.admob_app_id;
        }

        if (!string.IsNullOrEmpty(Data.ios.admob_banner))
        {
            Constants.Admob_Banner_iOS = Data.ios.admob_banner;
        }

        if (!string.IsNullOrEmpty(Data.ios.admob_interstitial))
        {
            Constants.Admob_Interstitial_iOS = Data.ios.admob_interstitial;
        }

        if (!string.IsNullOrEmpty(Data.ios.admob_rewarded_video))
        {
            Constants.Admob_Rewarded_Video_iOS = Data.ios.admob_rewarded_video;
        }

        //Android
        if (!string.IsNullOrEmpty(Data.android.link_web))
        {
            Constants.LinkWeb_Android = Data.android.link_web;
        }

        if (!string.IsNullOrEmpty(Data.android.link_store))
        {
            Constants.LinkStore_Android = Data.android.link_store;
        }

        if (!string.IsNullOrEmpty(Data.android.more_games))
        {
            Constants.MoreGame_Android = Data.android.more_games;
        }

        if (!string.IsNullOrEmpty(Data.android.admob_app_id))
        {
            Constants.Admob_AppID_Android = Data.android.admob_app_id;
        }

        if (!string.IsNullOrEmpty(Data.android.admob_banner))
        {
            Constants.Admob_Banner_Android = Data.android.admob_banner;
        }

        if (!string.IsNullOrEmpty(Data.android.admob_interstitial))
        {
            Constants.Admob_Interstitial_Android = Data.android.admob_interstitial;
        }

        if (!string.IsNullOrEmpty(Data.android.admob_rewarded_video))
        {
            Constants.Admob_Rewarded_Video_Android = Data.android.admob_rewarded_video;
        }

        #endregion
    }

    /// <summary>
    /// Copies each manifest song into MusicModel.List at the same index, which expects that list to
    /// hold at least as many entries as Data.music.
    /// </summary>
    void CheckModel()
    {
        int count = Data.music.Count;

        for (int i = 0; i < count; i++)
        {
            MusicProperty model = MusicModel.List[i];
            AssetMusicData data = Data.music[i];

            model.ID = data.id;
            model.Name = data.name;
            model.MusicSize = data.song_size;
            model.BeatSize = data.beat_size;
            model.IsFreeUnlock = data.is_free_unlock;
            model.MusicPath = getMusicFilename(data.id, data.name);
            model.BeatPath = getBeatFilename(data.id, data.name);
        }

        // Only the first maximum_download songs are checked; with 20 songs and a maximum of 5,
        // songs 0 to 4 may be queued and the rest keep paths without being fetched.
        count = Data.maximum_download;

        for (int i = 0; i < count; i++)
        {
            AssetMusicData data = Data.music[i];

            //Filter music
            string local_file_path = getMusicFilename(data.id, data.name);
            // Presence alone decides; an existing file's size is not compared with song_size.
            if (!File.Exists(local_file_path))
            {
                DownloadData download_data = new DownloadData
                {
                    Type = DataType.MUSIC,
                    URL = getMusicURL(data.id, data.name),
                    Size = data.song_size,
                    LocalPath = local_file_path
                };

                _list_to_download.Add(download_data);
                _download_total_size += download_data.Size;
            }
        }

        // Beats are queued after every music file, so all missing music downloads before any beat.
        for (int i = 0; i < count; i++)
        {
            AssetMusicData data = Data.music[i];

            //Filter beat
            string local_file_path = getBeatFilename(data.id, data.name);
            if (!File.Exists(local_file_path))
            {
                DownloadData download_data = new DownloadData
                {
                    Type = DataType.BEAT_TEXT,
                    URL = getMusicBeatURL(data.id, data.name),
                    Size = data.beat_size,
                    LocalPath = local_file_path
                };

                _list_to_download.Add(download_data);
                _download_total_size += download_data.Size;
            }
        }

        // The progress reporter only starts when something is queued.
        if (_download_total_size > 0)
        {
            // The two coroutines share only Status and the two size counters.
            StartCoroutine(DownloadAssets());
            StartCoroutine(DownloadProgress());
        }
        else
        {
            StartCoroutine(MonoHelper.DoSomething(2f, () =>
            {
                if (CallbackDownloadNoNeed != null)
                {
                    CallbackDownloadNoNeed();
                }
            }));
        }
    }

    /// <summary>
    /// Checks once per frame and reports 1 once the counted bytes reach the total, then ends.
    /// </summary>
    IEnumerator DownloadProgress()
    {
        while (true)
        {
            //Done All
            if (_download_current_size >= _download_total_size)
            {
                if (CallbackProgress != null)
                {
                    CallbackProgress(1);
                }

                break;
            }

            //Current File
            if (Status.www != null && (Status.www.progress > 0 && Status.www.progress < 1))
            {
                // With 10,000,000 bytes queued, 4,000,000 done and a 2,000,000-byte file half
                // loaded, progress is (4,000,000 + 1,000,000) / 10,000,000 = 0.5.
                float progress = (_download_current_size + (Status.Size * Status.www.progress)) / _download_total_size;
                // Declared sizes can differ from the bytes actually received, so the fraction is
                // capped at 1.
                if (progress > 1)
                {
                    progress = 1;
                }
                if (CallbackProgress != null)
                {
                    CallbackProgress(progress);
                }
            }

            yield return 0;
        }
    }

    #endregion

    #region DOWNLOAD ASSETS

    /// <summary>
    /// Downloads the queue in order, one request at a time, publishing each in Status for the
    /// progress reporter.
    /// </summary>
    IEnumerator DownloadAssets()
    {
        int length = _list_to_download.Count;
        int file_downloaded_success = 0;

        for (int i = 0; i < length; i++)
        {
            // Waits one frame before each request starts.
            yield return 0;

            DownloadData data = _list_to_download[i];
            WWW www = new WWW(data.URL);
            Debug.Log("DownloadAssets - Start Downloading: " + data.URL);

            Status.Index = i;
            Status.www = www;
            Status.URL = data.URL;
            Status.Size = data.Size;

            yield return www;

            Debug.Log("DownloadAssets - Download Complete URL: " + data.URL);

            if (www.error == null && www.bytesDownloaded > 0)
            {
                file_downloaded_success++;
                // Actual bytes, not the declared Size, are added, so this counter can end above or
                // below the total.
                _download_current_size += www.bytesDownloaded;

                using (FileStream fs = File.Open(data.LocalPath, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    fs.Write(www.bytes, 0, www.bytes.Length);
                    fs.Close();
                }
            }
            else
            {
                // The first file that fails or returns no bytes ends the loop; later files are
                // not tried and the fail callback follows.
                break;
            }
        }

        // Any break leaves the success count below the queue length, which selects the fail
        // callback.
        if (file_downloaded_success == length)
        {
            if (CallbackDownloadDone != null)
            {
                CallbackDownloadDone();
            }
        }
        else
        {
            if (CallbackDownloadFail != null)
            {
                CallbackDownloadFail();
            }
        }

        // Also ends DownloadProgress, which otherwise keeps looping while the counted bytes stay
        // under the total, as after a failure.
        this.StopAllCoroutines();
    }

    #endregion

    #region STATIC

    /// <summary>
    /// Remote and local names share one pattern: id padded to two digits, underscore, name without
    /// spaces; id 7 and "My Song" give "07_MySong.mp3".
    /// </summary>
    public static string getMusicURL(int id, string name)
    {
        return "https://storage.example/game-assets/music/" + id.ToString("00") + "_" + name.Replace(" ", string.Empty) + ".mp3";
    }

    /// <summary>
    /// Same name pattern as the music URL, but in the beat_text folder with a .txt ending.
    /// </summary>
    public static string getMusicBeatURL(int id, string name)
    {
        return "https://storage.example/game-assets/beat_text/" + id.ToString("00") + "_" + name.Replace(" ", string.Empty) + ".txt";
    }

    /// <summary>
    /// Local counterpart of getMusicURL, inside the Music folder that CheckFolders creates.
    /// </summary>
    public static string getMusicFilename(int id, string name)
    {
        return Application.persistentDataPath + "/Music/" + id.ToString("00") + "_" + name.Replace(" ", string.Empty) + ".mp3";
    }

    /// <summary>
    /// Local counterpart of getMusicBeatURL, inside the Beat folder.
    /// </summary>
    public static string getBeatFilename(int id, string name)
    {
        return Application.persistentDataPath + "/Beat/" + id.ToString("00") + "_" + name.Replace(" ", string.Empty) + ".txt";
    }

    /// <summary>
    /// The bare file name that ends the path from getMusicFilename, without any folder.
    /// </summary>
    public static string GetMusicShortFileName(int id, string name)
    {
        return id.ToString("00") + "_" + name.Replace(" ", string.Empty) + ".mp3";
    }

    public static string GetMusicDataFilename(int id, string name)
    {
        // Uses a "Music Data" folder, which CheckFolders does not create.
        return Application.persistentDataPath + "/Music Data/" + id.ToString("00") + "_" + name.Replace(" ", string.Empty) + ".txt";
    }

    #endregion
}
