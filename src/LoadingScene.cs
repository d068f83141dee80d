/*
 * Runs the startup screen: it sets up game services, shows asset download progress from
 * AssetsDownload as a percentage and a bar, then moves on to the Home scene. Start registers four
 * callbacks on AssetsDownload. Progress and done drive the bar, no-need loads Home asynchronously
 * with the bar following the load, and failure shows a popup. A stored flag marks the first
 * completed download and gates the first-launch reset and the loading music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EazyTools.SoundManager;
using DataManager;

public class LoadingScene : SingletonMono<LoadingScene>
{
    public Text downloadTxt;
    public RectTransform progressImg;
    public RectTransform progressBackground;
    public GameObject musicLoading;

    private float progressWidth, progressHeight;

    private const string key_download_done_first_time = "download_done_first_time";

    private void Awake()
    {
        // MusicModel is filled in Awake so song data exists before Start runs here or in other
        // scripts.
        MusicModel.Init();
    }

    void OnEnable()
    {
        // Caches the full size of the bar's background; the bar width is always this width times a
        // fraction from 0 to 1.
        Vector2 size = progressBackground.sizeDelta;
        progressWidth = size.x;
        progressHeight = size.y;
    }

    void Start()
    {
        // Clears the unlock flag of every character on the launches before the first download
        // is done, so what a player buys later is kept.
        if (!DataHelper.GetBool(key_download_done_first_time, false))
        {
            for (int i = 0; i < Constants.CharacterTotal; i++)
            {
                DataCharacter.SetUnlock(i, false);
            }
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        LocalNotification.Init();

        SingletonMono<GameManager>.Instance.Init();
        SingletonMono<Sounds>.Instance.Initalize();
        FacebookManager.Init();
        GoogleManager.Init();

        downloadTxt.text = downloadFormat(0);
        // The bar starts empty and keeps the cached height.
        progressImg.sizeDelta = new Vector2(0, progressHeight);

        PlayMusic();

        CallbackDownload();

        HomeScene.ReloadSong = true;
    }

    void PlayMusic()
    {
        // The loading music is shown only until a download has completed once, and only when the
        // music setting is on.
        if (!DataHelper.GetBool(key_download_done_first_time, false))
        {
            if (GameValue.SettingMusicAvailable)
            {
                musicLoading.SetActive(true);
            }
        }
    }

    void CheckDownloadDoneFirstTime()
    {
        if (!DataHelper.GetBool(key_download_done_first_time, false))
        {
            DataHelper.SetBool(key_download_done_first_time, true);
        }
    }

    void CallbackDownload()
    {
        SingletonPersistent<AssetsDownload>.Instance.CallbackProgress = (obj) =>
        {
            // obj is a fraction, so 0.37 gives "37%" and a bar 37% of the full width.
            downloadTxt.text = downloadFormat(obj * 100);
            progressImg.sizeDelta = new Vector2(obj * progressWidth, progressHeight);
        };

        SingletonPersistent<AssetsDownload>.Instance.CallbackDownloadDone = () =>
        {
            Debug.Log("LoadingScene - CallbackDownload: Success");
            // The first-download flag is set before Home loads, so later launches skip the
            // character reset and the loading music.
            CheckDownloadDoneFirstTime();
            downloadTxt.text = downloadFormat(100);
            progressImg.sizeDelta = new Vector2(progressWidth, progressHeight);
            SceneManager.LoadScene("Home");
        };

        // A failure keeps the last progress value and asks for a retry; the popup quits the
        // application when confirmed, and the next launch downloads the missing files again.
        SingletonPersistent<AssetsDownload>.Instance.CallbackDownloadFail = () =>
        {
            Debug.LogError("LoadingScene - CallbackDownload: Fail");
            PopupConfirm.ActiveOK("SOMETHING WRONG", "We cannot start game now, please retry! <sprite=15>", () =>
            {
                Application.Quit();
            }, string.Empty);
        };

        SingletonPersistent<AssetsDownload>.Instance.CallbackDownloadNoNeed = () =>
        {
            StartCoroutine(LoadHomeAsync());
        };
    }

    IEnumerator LoadHomeAsync()
    {
        // Home loads in the background; each frame until it is done, the text and bar follow
        // asyncLoad.progress the same way as download progress.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Home");

        while (!asyncLoad.isDone)
        {
            downloadTxt.text = downloadFormat(asyncLoad.progress * 100);
            progressImg.sizeDelta = new Vector2(asyncLoad.progress * progressWidth, progressHeight);
            yield return null;
        }
    }

    string downloadFormat(float percent)
    {
        // The cast truncates, so 99.9 shows as "99%"; only the done callback writes 100 directly.
        return ((int)percent) + "%";
    }
}
