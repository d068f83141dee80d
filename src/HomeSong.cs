/*
 * Draws one row of the home song list for a song id and lets the player pick it. BindData reads
 * the unlock, favourite and star data from DataMusic and the theme index from DataBackground. It
 * then fills in one of two looks: the unlocked look (theme sprite, stars and theme-coloured lines)
 * or the locked look (lock icon, free-unlock badge and a fixed line colour). Select passes a tap
 * to HomeScene.PlaySong unless the row is already selected in the current tab, and ChangeColor
 * re-themes an unlocked row with tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using DataManager;

public class HomeSong : EnhancedScrollerCellView
{
    [Header("Decorate")]
    public Image topLine;
    public Image bottomLine;

    [Header("UI")]
    public Image levelBackgroundImg;
    public Image levelImg;
    public Image lockImg;
    public Text nameTxt;
    public Text accuracyTxt;
    public GameObject starContainer;
    public Image star_1_img;
    public Image star_2_img;
    public Image star_3_img;
    public GameObject freeUnlock;

    /// <summary>
    /// Index into MusicModel.List and the key for every DataMusic lookup; BindData sets it and
    /// Select and ChangeColor read it.
    /// </summary>
    public int ID { get; set; }

    public string Name { get; set; }

    public bool isUnlocked { get; set; }

    public bool isFavorite { get; set; }
    public int starAchieved { get; set; }
    public int ScrollViewIndex { get; set; }

    public void BindData(int id, int scrollviewIndex)
    {
        // Layout is fitted on every bind, before any content is written into the row.
        SingletonMono<FitResoHome>.Instance.Fit_HomeSong(this);
        
        this.ID = id;
        this.Name = MusicModel.List[id].Name;
        this.ScrollViewIndex = scrollviewIndex;
        // Renames the GameObject, so id 7 shows as "Song #7" in the hierarchy.
        this.name = "Song #" + id;

        isUnlocked = DataMusic.isUnlocked(id);
        isFavorite = DataMusic.isFavorite(id);
        starAchieved = DataMusic.GetStarAchieved(id);

        // Theme index shared by the background sprite switch and the line colour below.
        int bg = DataBackground.getColor();

        if (isUnlocked || id == 0)
        {
            // Indexes 0 to 4 each pick a background sprite; any other value matches no case and
            // leaves whatever sprite the cell already had.
            switch(bg)
            {
                case 0: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Blue; break;
                case 1: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Green; break;
                case 2: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Purple; break;
                case 3: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Red; break;
                case 4: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Silver; break;
            }

            levelImg.gameObject.SetActive(true);
            lockImg.gameObject.SetActive(false);

            freeUnlock.SetActive(false);

            //Text
            nameTxt.text = MusicModel.List[id].Name;
            accuracyTxt.text = "Accuracy " + DataMusic.GetSongAccuracy(id) + "%";

            //Star
            starContainer.gameObject.SetActive(true);
            // With starAchieved 2, stars 1 and 2 get the enabled sprite and star 3 the disabled
            // one; with 0, all three are disabled.
            star_1_img.sprite = starAchieved >= 1 ? SingletonMono<HomeScene>.Instance.sprStarEnable : SingletonMono<HomeScene>.Instance.sprStarDisable;
            star_2_img.sprite = starAchieved >= 2 ? SingletonMono<HomeScene>.Instance.sprStarEnable : SingletonMono<HomeScene>.Instance.sprStarDisable;
            star_3_img.sprite = starAchieved >= 3 ? SingletonMono<HomeScene>.Instance.sprStarEnable : SingletonMono<HomeScene>.Instance.sprStarDisable;

            topLine.color = SingletonMono<Background>.Instance.getColorUI(bg);
            bottomLine.color = SingletonMono<Background>.Instance.getColorUI(bg);
        }
        else
        {
            // Locked rows ignore the theme: they get the lock background, a hidden level image, a
            // shown lock icon and the fixed locked line colour.
            levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprLevelBackgroundLock;
            levelImg.gameObject.SetActive(false);
            lockImg.gameObject.SetActive(true);

            //Text
            if (MusicModel.List[id].IsFreeUnlock)
            {
                freeUnlock.SetActive(true);
            }
            else
            {
                freeUnlock.SetActive(false);
            }
            nameTxt.text = MusicModel.List[id].Name;
            // Accuracy text is written on the locked path too, even though the star row is hidden.
            accuracyTxt.text = "Accuracy " + DataMusic.GetSongAccuracy(id) + "%";

            //Star
            starContainer.gameObject.SetActive(false);

            topLine.color = SingletonMono<Background>.Instance.Color_HomeSong_Line_Locked;
            bottomLine.color = SingletonMono<Background>.Instance.Color_HomeSong_Line_Locked;
        }
    }

    public void Select()
    {
        // cellIndex comes from the EnhancedScrollerCellView base. Tapping the row already selected
        // in the active tab (all tracks or favourites) returns early, so the same song is not
        // started again.
        if (SingletonMono<HomeScene>.Instance.bottomBarOption == BottomBarOption.AllTrack && SingletonMono<HomeScene>.Instance.CellAllDataIndexSongSelected == this.cellIndex) return;
        if (SingletonMono<HomeScene>.Instance.bottomBarOption == BottomBarOption.Favorite && SingletonMono<HomeScene>.Instance.CellFavoriteIndexSongSelected == this.cellIndex) return;

        SingletonMono<HomeScene>.Instance.PlaySong(ID, Name, this.cellIndex, true, null);
    }

    public void ChangeColor()
    {
        // Locked rows keep their locked line colours and background, so a theme change skips them.
        // Song 0 is drawn as unlocked whatever its stored flag, as in BindData.
        if (isUnlocked || ID == 0)
        {
            // Read once before the tween starts, so the completion callback uses the theme index
            // as it was at call time.
            int colorIndex = DataBackground.getColor();

            // The background fades to half alpha over 0.5 s. Once faded, the sprite is swapped,
            // and then it fades back to full over another 0.5 s, so the swap falls mid-transition
            // and the whole change takes 1 s.
            LeanTween.alpha(levelBackgroundImg.rectTransform, 0.5f, 0.5f).setOnComplete(() =>
            {
                switch (colorIndex)
                {
                    case 0: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Blue; break;
                    case 1: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Green; break;
                    case 2: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Purple; break;
                    case 3: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Red; break;
                    case 4: levelBackgroundImg.sprite = SingletonMono<HomeScene>.Instance.sprHomeSongIconBg_Silver; break;
                }

                LeanTween.alpha(levelBackgroundImg.rectTransform, 1f, 0.5f);
            });

            Color color = SingletonMono<Background>.Instance.getColorUI(colorIndex);
            // The lines tween over 1 s, matching the two 0.5 s background fades;
            // setRecursive(false) limits the tint to the line itself and leaves its children
            // alone.
            LeanTween.color(topLine.rectTransform, color, 1f).setRecursive(false);
            LeanTween.color(bottomLine.rectTransform, color, 1f).setRecursive(false);
        }
    }
}
