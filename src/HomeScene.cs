using System;
using UnityEngine;

public class HomeScene : SingletonMono<HomeScene>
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

    [Header("List")]
    public BottomBarOption bottomBarOption = BottomBarOption.AllTrack;
    public int CellAllDataIndexSongSelected = -1;
    public int CellFavoriteIndexSongSelected = -1;

    public void ReloadScrollData()
    {
    }

    public void PlaySong(int id, string name, int cellIndex, bool isPlayMusic, Action callbackDone)
    {
    }

    public void Plus15Note()
    {
    }

    public void RemoveSongSelectFromFavorite()
    {
    }
}
