/*
 * Shows the expanded row of the selected song: stars, accuracy, a favourite toggle and a play
 * button whose look depends on lock state, theme and ad availability. BindData fills it from
 * DataMusic, DataBackground and MusicModel, while Unlock and AdAvailable later change parts of it
 * in place without a rebind. OnPlay is the button entry point. An unlocked song spends one music
 * note and loads the Play scene. A locked one goes to AskUnlock or AskTrial, which both run a
 * rewarded video whose success callback is set on AdManager just before the video is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using EazyTools.SoundManager;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using DataManager;

public class HomeSongSelected : EnhancedScrollerCellView
{
    [Header("Decorate")]
    public Image background;
    public Image topLine;
    public Image bottomLine;

    [Header("UI")]
    public Text nameTxt;
    public Text accuracyTxt;
    public Image star_1_img;
    public Image star_2_img;
    public Image star_3_img;
    public Button favoritetBtn;
    public Button playBtn;
    public TextMeshProUGUI need2StarsTxt;
    public GameObject freeUnlock;

    public static HomeSongSelected Instance;

    /// <summary>
    /// Song id from the last BindData; Unlock, AdAvailable, OnFavorite and OnPlay all act on this
    /// id.
    /// </summary>
    public int ID { get; set; }

    public bool isUnlocked { get; set; }

    public bool isFavorite { get; set; }
    public int starAchieved { get; set; }
    public int ScrollViewIndex { get; set; }

    private void Awake()
    {
    }

    private void Start()
    {
        // The listener is added once in Start, not in BindData, so rebinding the cell for other
        // songs never adds extra favourite handlers.
        favoritetBtn.onClick.AddListener(OnFavorite);
    }

    public void BindData(int id, int scrollviewIndex)
    {
        // The flags are read first because the favourite hint and each later branch depend on
        // them.
        isUnlocked = DataMusic.isUnlocked(id);
        isFavorite = DataMusic.isFavorite(id);
        starAchieved = DataMusic.GetStarAchieved(id);

        // Layout is fitted with the song name before any other content is set.
        SingletonMono<FitResoHome>.Instance.Fit_HomeSongSelected(this, MusicModel.List[id].Name);

        // Cancelling first keeps repeated binds of the same cell from stacking several 2s
        // repeats, and a cell reused for another song from keeping the previous song's repeat.
        CancelInvoke(nameof(ActiveFavoriteAnimation));

        //Animation star favorite if song selected
        if (DataMusic.GetSongSelected() == id && !isFavorite)
        {
            // The hint is shown once right away, then InvokeRepeating adds one every 2 s (at 2 s,
            // 4 s, 6 s and so on) until OnFavorite or the next BindData cancels it. It starts only
            // for the song stored as selected, and only when that song is not yet a favourite.
            ActiveFavoriteAnimation();

            InvokeRepeating(nameof(ActiveFavoriteAnimation), 2f, 2f);
        }

        this.ID = id;
        this.ScrollViewIndex = scrollviewIndex;
        this.name = "Song #" + id;

        // Theme index; values 0 to 4 pick a play button colour in the switches below.
        int colorIndex = DataBackground.getColor();

        if (isUnlocked)
        {
            topLine.color = SingletonMono<Background>.Instance.getColorUI(colorIndex);
            bottomLine.color = SingletonMono<Background>.Instance.getColorUI(colorIndex);

            accuracyTxt.gameObject.SetActive(true);
            star_1_img.transform.parent.gameObject.SetActive(true);
            need2StarsTxt.gameObject.SetActive(false);
            freeUnlock.SetActive(false);

            // Of the play button's first three children, child 0 is shown for an unlocked song.
            // The locked path shows child 1 when a rewarded video is ready, and AdAvailable later
            // switches to child 2.
            playBtn.transform.GetChild(0).gameObject.SetActive(true);
            playBtn.transform.GetChild(1).gameObject.SetActive(false);
            playBtn.transform.GetChild(2).gameObject.SetActive(false);

            switch (colorIndex)
            {
                case 0: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Blue; break;
                case 1: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Green; break;
                case 2: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Purple; break;
                case 3: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Red; break;
                case 4: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Silver; break;
            }
        }
        else
        {
            accuracyTxt.gameObject.SetActive(false);
            star_1_img.transform.parent.gameObject.SetActive(false);
            need2StarsTxt.gameObject.SetActive(true);
            // The hint names the song before this one in MusicModel.List (index id - 1) as the
            // song whose 2 stars unlock this one; the tags are TextMeshPro colour and sprite
            // markup.
            need2StarsTxt.text = "Need <color=#FFE400>2</color> <sprite=\"star\" index=0>    of <color=#FFE400>'" + MusicModel.List[id - 1].Name + "'</color> to unlock this song <sprite=12>";
            
            if (MusicModel.List[id].IsFreeUnlock)
            {
                freeUnlock.SetActive(true);
            }
            else
            {
                freeUnlock.SetActive(false);
            }

            // A locked song's play button gets this fixed colour instead of a theme colour.
            playBtn.GetComponent<Image>().color = new Color32(111, 111, 111, 255);

            // The button children are changed only when a rewarded video is ready at bind time.
            if (SingletonMono<AdManager>.Instance.IsRewardedVideoAvailable())
            {
                playBtn.transform.GetChild(0).gameObject.SetActive(false);
                playBtn.transform.GetChild(1).gameObject.SetActive(true);
                playBtn.transform.GetChild(2).gameObject.SetActive(false);
            }

            topLine.color = SingletonMono<Background>.Instance.Color_HomeSong_Line_Locked;
            bottomLine.color = SingletonMono<Background>.Instance.Color_HomeSong_Line_Locked;
        }

        //Text
        nameTxt.text = MusicModel.List[id].Name;
        accuracyTxt.text = "Accuracy " + DataMusic.GetSongAccuracy(id) + "%";

        // Outer-glow star sprites use the same thresholds as the list row. They are set even for a
        // locked song, whose star row is hidden.
        star_1_img.sprite = starAchieved >= 1 ? SingletonMono<HomeScene>.Instance.sprStarOuterGlowEnable : SingletonMono<HomeScene>.Instance.sprStarOuterGlowDisable;
        star_2_img.sprite = starAchieved >= 2 ? SingletonMono<HomeScene>.Instance.sprStarOuterGlowEnable : SingletonMono<HomeScene>.Instance.sprStarOuterGlowDisable;
        star_3_img.sprite = starAchieved >= 3 ? SingletonMono<HomeScene>.Instance.sprStarOuterGlowEnable : SingletonMono<HomeScene>.Instance.sprStarOuterGlowDisable;

        //Favorite
        if (isFavorite)
        {
            favoritetBtn.GetComponent<Image>().sprite = SingletonMono<HomeScene>.Instance.sprStarFavoriteEnable;
        }
        else
        {
            favoritetBtn.GetComponent<Image>().sprite = SingletonMono<HomeScene>.Instance.sprStarFavoriteDisable;
        }

        //Play btn
        if (isUnlocked)
        {
            switch (colorIndex)
            {
                case 0: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Blue; break;
                case 1: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Green; break;
                case 2: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Purple; break;
                case 3: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Red; break;
                case 4: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Silver; break;
            }
        }
    }

    public void FeelBeat()
    {
        // Cancelling any running tween and resetting the scale to 1 keeps fast repeated calls from
        // starting from a half-grown button. The button then grows to 1.15 over 0.1 s and, after a
        // 0.1 s delay, shrinks back to 1 over 0.05 s, so one pulse lasts 0.15 s.
        LeanTween.cancel(playBtn.gameObject);
        playBtn.transform.localScale = Vector3.one;
        LeanTween.scale(playBtn.transform.gameObject, Vector3.one * 1.15f, 0.1f);
        LeanTween.scale(playBtn.gameObject, Vector3.one, 0.05f).delay = 0.1f;
    }

    public void ActiveFavoriteAnimation()
    {
        // Each call creates a new instance of HomeScene's preFavoriteUp prefab under the favourite
        // button.
        GameObject preFavoriteUp = Instantiate(SingletonMono<HomeScene>.Instance.preFavoriteUp);
        preFavoriteUp.transform.SetParent(favoritetBtn.transform);
        // SetParent keeps world position by default, so local scale and position are set after
        // parenting for them to be relative to the button.
        preFavoriteUp.transform.localScale = Vector3.one * 0.6672397f;
        preFavoriteUp.transform.localPosition = new Vector3(46.10001f, 0f, 0f);
    }

    public void AdAvailable()
    {
        // Reads the stored unlock flag rather than the cached isUnlocked. Nothing changes for an
        // unlocked song or when no rewarded video is ready.
        if (!DataMusic.isUnlocked(ID))
        {
            if (SingletonMono<AdManager>.Instance.IsRewardedVideoAvailable())
            {
                playBtn.transform.GetChild(0).gameObject.SetActive(false);
                playBtn.transform.GetChild(1).gameObject.SetActive(false);
                playBtn.transform.GetChild(2).gameObject.SetActive(true);
            }
        }
    }

    public void Unlock()
    {
        // Stores the unlock, then brings the cell into the same state that BindData's unlocked
        // branch gives, without a rebind.
        DataMusic.SetUnlock(ID, true);
        isUnlocked = true;

        int colorIndex = DataBackground.getColor();
        topLine.color = SingletonMono<Background>.Instance.getColorUI(colorIndex);
        bottomLine.color = SingletonMono<Background>.Instance.getColorUI(colorIndex);

        accuracyTxt.gameObject.SetActive(true);
        star_1_img.transform.parent.gameObject.SetActive(true);
        need2StarsTxt.gameObject.SetActive(false);
        freeUnlock.SetActive(false);

        playBtn.transform.GetChild(0).gameObject.SetActive(true);
        playBtn.transform.GetChild(1).gameObject.SetActive(false);
        playBtn.transform.GetChild(2).gameObject.SetActive(false);

        switch (colorIndex)
        {
            case 0: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Blue; break;
            case 1: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Green; break;
            case 2: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Purple; break;
            case 3: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Red; break;
            case 4: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Silver; break;
        }

        switch (DataBackground.getColor())
        {
            case 0: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Blue; break;
            case 1: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Green; break;
            case 2: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Purple; break;
            case 3: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Red; break;
            case 4: playBtn.GetComponent<Image>().color = SingletonMono<Background>.Instance.Color_Play_Button_Silver; break;
        }

        // The sync runs 1 s later through a coroutine on GameManager rather than on this cell, so
        // disabling this cell first does not stop it.
        SingletonMono<GameManager>.Instance.StartCoroutine(MonoHelper.DoSomething(1f, SyncManager.Set));
    }

    public void OnFavorite()
    {
        // Toggles from the stored flag, so a song stored as a favourite becomes not a favourite
        // and the reverse.
        bool isFavorite = !DataMusic.isFavorite(ID);
        DataMusic.SetFavorite(ID, isFavorite);

        if (isFavorite)
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Favorite_Ok);

            // BindData repeats the hint only for non-favourites, so the repeat is cancelled here
            // and the hint is shown once.
            CancelInvoke(nameof(ActiveFavoriteAnimation));

            favoritetBtn.GetComponent<Image>().sprite = SingletonMono<HomeScene>.Instance.sprStarFavoriteEnable;
            ActiveFavoriteAnimation();
        }
        else
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Favorite_Fail);

            CancelInvoke(nameof(ActiveFavoriteAnimation));
            
            favoritetBtn.GetComponent<Image>().sprite = SingletonMono<HomeScene>.Instance.sprStarFavoriteDisable;

            // Only while the Favorite tab is active does removing a favourite ask HomeScene to
            // take the selected song out of that list.
            if (SingletonMono<HomeScene>.Instance.bottomBarOption == BottomBarOption.Favorite)
            {
                SingletonMono<HomeScene>.Instance.RemoveSongSelectFromFavorite();
            }
        }
    }
    
    public void OnPlay()
    {
        // Unlocked songs go through the music-note check; locked songs go to an unlock or trial
        // offer.
        if (isUnlocked)
        {
            // Playing costs one music note. With at least 1, input is disabled and the note is
            // spent at once. The Play scene loads 0.1 s later, after SongManager's listeners are
            // removed and its playback is stopped.
            if (GameValue.MusicNote >= 1)
            {
                Gestures.Disable();
                SingletonMono<NoteObject>.Instance.isIgnoreEffect = true;
                GameValue.MusicNote = GameValue.MusicNote - 1;
                StartCoroutine(MonoHelper.DoSomething(0.1f, () =>
                {
                    SingletonMono<SongManager>.Instance.DestroyAllListeners();
                    SingletonMono<SongManager>.Instance.Stop();
                    SceneManager.LoadScene("Play");
                }));
            }
            else if (SingletonMono<AdManager>.Instance.IsRewardedVideoAvailable())
            {
                // With no notes but a ready video, a yes/no popup offers the video. On yes, input
                // is disabled and the success callback is set before ShowRewardedVideo. That
                // callback closes the popup, re-enables input and adds notes through Plus15Note;
                // it does not start the song.
                PopupConfirm.ActivateYesNo("OUT OF <sprite=\"music note\" index=0>", "Would you like to watch a\nshort video to get <color=#87FF64>FREE 15</color> <sprite=\"music note\" index=0> ?", () =>
                {
                    Gestures.Disable();

                    SingletonMono<AdManager>.Instance.callbackRewarded.AdRewardedSuccess = () =>
                    {
                        PopupConfirm.Deactive(() =>
                        {
                            Gestures.Enable();
                            SingletonMono<HomeScene>.Instance.Plus15Note();
                        });
                    };

                    SingletonMono<AdManager>.Instance.ShowRewardedVideo();
                }, null, string.Empty, string.Empty);
            }
            else
            {
                // With neither notes nor a ready video, only an OK popup is shown.
                PopupConfirm.ActiveOK("OUT OF <sprite=\"music note\" index=0>", "You don't have enough\n<color=#FF5D76>at least 1</color> <sprite=\"music note\" index=0> to play\n\n<size=45>Please get<b> <color=#FFED4F>FREE GIFT </color></b>\nor wait a little time to <color=#87FF4A>refill</color> <sprite=\"music note\" index=0></size>", null, string.Empty);
            }
        }
        else
        {
            // Songs marked IsFreeUnlock can be unlocked for good through a video; the others can
            // only be tried.
            if (MusicModel.List[ID].IsFreeUnlock)
            {
                AskUnlock();
            }
            else
            {
                AskTrial();
            }
        }
    }

    public void AskUnlock()
    {
        // The reward flow matches OnPlay's, except that success calls Unlock only after the popup
        // has closed, inside Deactive's callback.
        if (SingletonMono<AdManager>.Instance.IsRewardedVideoAvailable())
        {
            PopupConfirm.ActivateYesNo("UNLOCK CHANCE", "Would you like to watch a\nshort video to\n<b><color=#FFFA45>UNLOCK</color></b> this song? <sprite=\"star\" index=0>", () =>
            {
                Gestures.Disable();

                SingletonMono<AdManager>.Instance.callbackRewarded.AdRewardedSuccess = () =>
                {
                    PopupConfirm.Deactive(() =>
                    {
                        Gestures.Enable();
                        Unlock();
                    });
                };

                SingletonMono<AdManager>.Instance.ShowRewardedVideo();
            }, null, string.Empty, string.Empty);
        }
        else
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

            // With no video ready, the message depends on Application.internetReachability:
            // NotReachable gives the no-internet popup, and any other value gives the no-video
            // popup.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PopupConfirm.ActiveOK("NO INTERNET", "To <color=#60FF72>FREE UNLOCK</color> this song, please\n<color=#FF88D8>make sure</color> you have\n   <color=#F5FF56>Internet Connection</color> <sprite=15>", null, string.Empty);
            }
            else
            {
                PopupConfirm.ActiveOK("Not this time :(", "Sorry ... <color=#FFB64F>No videos available</color> at this time, please try later <sprite=15>", null, string.Empty);
            }
        }
    }

    public void AskTrial()
    {
        // A trial skips both the music-note check and the unlock. On reward, the Play scene loads
        // 1 s later with the song still locked; with no video ready, only the click sound plays.
        if (SingletonMono<AdManager>.Instance.IsRewardedVideoAvailable())
        {
            PopupConfirm.ActivateYesNo("WANT TO TRY?", "Watch a short video to\n<color=#F2FF00>TRY</color> to play this song 1 time? <sprite=11>", () =>
            {
                Gestures.Disable();

                SingletonMono<AdManager>.Instance.callbackRewarded.AdRewardedSuccess = () =>
                {
                    StartCoroutine(MonoHelper.DoSomething(1f, () =>
                    {
                        SingletonMono<SongManager>.Instance.DestroyAllListeners();
                        SingletonMono<SongManager>.Instance.Stop();
                        SceneManager.LoadScene("Play");
                    }));
                };

                SingletonMono<AdManager>.Instance.ShowRewardedVideo();
            }, null, string.Empty, string.Empty);
        }
        else
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);
        }
    }
}
