using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EnhancedUI.EnhancedScroller;
using DataManager;

/// <summary>
/// The Home screen: the song list in two tabs (all tracks, favourites), where the selected song is
/// drawn expanded and previewed, plus the buttons to the settings popup and the shops.
/// </summary>
public class HomeScene : SingletonMono<HomeScene>, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Set by the Loading scene so the next Home start reloads the selected song.
    /// </summary>
    public static bool ReloadSong = false;

    [Header("Texture Reference")]
    public Sprite sprHomeSongIconBg_Blue;
    public Sprite sprHomeSongIconBg_Green;
    public Sprite sprHomeSongIconBg_Purple;
    public Sprite sprHomeSongIconBg_Red;
    public Sprite sprHomeSongIconBg_Silver;
    public Sprite sprLevelBackgroundLock;
    public Sprite sprStarEnable;
    public Sprite sprStarDisable;
    public Sprite sprStarOuterGlowEnable;
    public Sprite sprStarOuterGlowDisable;
    public Sprite sprStarFavoriteEnable;
    public Sprite sprStarFavoriteDisable;

    [Header("Prefabs")]
    public GameObject preFavoriteUp;
    public HomeSong preHomeSong;
    public HomeSongSelected preHomeSongSelected;

    [Header("List")]
    public EnhancedScroller scroller;
    public float cellSize = 150f;
    public float cellSelectedSize = 400f;
    public BottomBarOption bottomBarOption = BottomBarOption.AllTrack;
    public int CellAllDataIndexSongSelected = -1;
    public int CellFavoriteIndexSongSelected = -1;

    // The song ids of the open tab, in list order.
    private List<int> _data = new List<int>();

    void Start()
    {
        scroller.Delegate = this;
        SingletonMono<AdManager>.Instance.callbackRewarded.AdLoaded = AdAvailable;

        // Coming back from another scene the kept clip of the selected song plays again; only the
        // first Home of a run, or a missing clip, loads it.
        int id = DataMusic.GetSongSelected();
        bool isLoad = ReloadSong || GameValue.CurrentClip == null || GameValue.CurrentMusicID != id;
        ReloadSong = false;

        PlaySong(id, MusicModel.List[id].Name, id, isLoad, null);
    }

    #region List
    /// <summary>
    /// Rebuilds the open tab's song ids and each tab's selected cell index, then redraws the list.
    /// </summary>
    public void ReloadScrollData()
    {
        int selected = DataMusic.GetSongSelected();
        List<int> favorites = new List<int>();
        _data.Clear();

        for (int i = 0; i < Constants.SongTotal; i++)
        {
            if (DataMusic.isFavorite(i))
            {
                favorites.Add(i);
            }
            _data.Add(i);
        }

        CellAllDataIndexSongSelected = selected;
        CellFavoriteIndexSongSelected = favorites.IndexOf(selected);

        if (bottomBarOption == BottomBarOption.Favorite)
        {
            _data = favorites;
        }

        scroller.ReloadData();
    }

    public void RemoveSongSelectFromFavorite()
    {
        ReloadScrollData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return IsSelected(dataIndex) ? cellSelectedSize : cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        if (IsSelected(dataIndex))
        {
            HomeSongSelected cell = scroller.GetCellView(preHomeSongSelected) as HomeSongSelected;
            HomeSongSelected.Instance = cell;
            cell.BindData(_data[dataIndex], dataIndex);
            return cell;
        }

        HomeSong song = scroller.GetCellView(preHomeSong) as HomeSong;
        song.BindData(_data[dataIndex], dataIndex);
        return song;
    }

    private bool IsSelected(int dataIndex)
    {
        return dataIndex == (bottomBarOption == BottomBarOption.AllTrack ? CellAllDataIndexSongSelected : CellFavoriteIndexSongSelected);
    }
    #endregion

    #region Song
    /// <summary>
    /// Selects and saves the song and redraws the list. With isPlayMusic its clip is loaded as the
    /// current one first; either way the current clip is then previewed, looping.
    /// </summary>
    public void PlaySong(int id, string name, int cellIndex, bool isPlayMusic, Action callbackDone)
    {
        DataMusic.SetSongSelected(id);
        ReloadScrollData();
        scroller.JumpToDataIndex(cellIndex);

        if (!isPlayMusic)
        {
            PlayPreview(callbackDone);
            return;
        }

        SingletonMono<SongManager>.Instance.Stop();
        SingletonMono<SongManager>.Instance.DestroyAllListeners();

        StartCoroutine(Supports.LoadClipCoroutine(AssetsDownload.GetMusicShortFileName(id, name), (clip) =>
        {
            if (clip != null)
            {
                GameValue.CurrentClip = clip;
                GameValue.CurrentMusicID = id;
                PlayPreview(callbackDone);
            }
        }));
    }

    private void PlayPreview(Action callbackDone)
    {
        SingletonMono<SongManager>.Instance.Play(GameValue.CurrentClip, FeelBeat, true);

        if (callbackDone != null)
        {
            callbackDone();
        }
    }

    private void FeelBeat()
    {
        if (HomeSongSelected.Instance != null)
        {
            HomeSongSelected.Instance.FeelBeat();
        }
    }

    private void AdAvailable()
    {
        if (HomeSongSelected.Instance != null)
        {
            HomeSongSelected.Instance.AdAvailable();
        }
    }

    public void Plus15Note()
    {
        GameValue.MusicNote += 15;
        SingletonMono<NoteObject>.Instance.UpdateStatus();
    }
    #endregion

    #region Buttons
    public void OnAllTrack()
    {
        bottomBarOption = BottomBarOption.AllTrack;
        ReloadScrollData();
    }

    public void OnFavorite()
    {
        bottomBarOption = BottomBarOption.Favorite;
        ReloadScrollData();
    }

    public void OnSetting()
    {
        SettingController.Activate();
    }

    public void OnShopMap()
    {
        LoadScene("Shop Map");
    }

    public void OnShopCharacter()
    {
        LoadScene("Shop Character");
    }

    private void LoadScene(string sceneName)
    {
        SingletonMono<SongManager>.Instance.DestroyAllListeners();
        SceneManager.LoadScene(sceneName);
    }
    #endregion
}
