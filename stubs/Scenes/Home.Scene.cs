// Stand-in for the "Home" scene file: the song list with its two cell prefabs, the tabs, the top bar
// buttons, the coins, the theme colours, the song player with its beat listener and the favourite star.
using AudioVisualizer;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class HomeSceneFile
{
    [Scene("Home")]
    static void Build()
    {
        var canvas = Make.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Make.Rect(canvas, 1080, 1920);
        var camera = Make.Obj("Main Camera", (Transform)null, "MainCamera");
        camera.AddComponent<Camera>();

        var background = Make.Image("Background", canvas, 1080, 1920).gameObject.AddComponent<Background>();
        background.Color_UI = new[] { new Color(0.2f, 0.6f, 1f), new Color(0.3f, 0.9f, 0.4f), new Color(0.7f, 0.4f, 1f), new Color(1f, 0.35f, 0.45f), new Color(0.75f, 0.75f, 0.8f) };
        background.Color_HomeSong_Line_Locked = Color.gray;
        background.Color_Play_Button_Blue = background.Color_UI[0];
        background.Color_Play_Button_Green = background.Color_UI[1];
        background.Color_Play_Button_Purple = background.Color_UI[2];
        background.Color_Play_Button_Red = background.Color_UI[3];
        background.Color_Play_Button_Silver = background.Color_UI[4];
        Make.Add<FitResoHome>("Fit Reso", canvas).canvas = canvas.GetComponent<RectTransform>();

        if (SongManager.IsNull())
        {
            var player = Make.Obj("Song Manager");
            var songs = player.AddComponent<SongManager>();
            songs.source = player.GetComponent<AudioSource>();
            songs.sampler = player.AddComponent<AudioSampler>();
            songs.listener = player.AddComponent<AudioEventListener>();
        }

        var home = Make.Obj("Home Scene", canvas).AddComponent<HomeScene>();
        home.sprHomeSongIconBg_Blue = Make.Sprite();
        home.sprHomeSongIconBg_Green = Make.Sprite();
        home.sprHomeSongIconBg_Purple = Make.Sprite();
        home.sprHomeSongIconBg_Red = Make.Sprite();
        home.sprHomeSongIconBg_Silver = Make.Sprite();
        home.sprLevelBackgroundLock = Make.Sprite();
        home.sprStarEnable = Make.Sprite();
        home.sprStarDisable = Make.Sprite();
        home.sprStarOuterGlowEnable = Make.Sprite();
        home.sprStarOuterGlowDisable = Make.Sprite();
        home.sprStarFavoriteEnable = Make.Sprite();
        home.sprStarFavoriteDisable = Make.Sprite();
        home.preFavoriteUp = Runtime.MakePrefab(FavoriteUp());
        home.preHomeSong = Runtime.MakePrefab(HomeSongCell()).GetComponent<HomeSong>();
        home.preHomeSongSelected = Runtime.MakePrefab(HomeSongSelectedCell()).GetComponent<HomeSongSelected>();
        home.scroller = Make.Add<EnhancedScroller>("Scroller", canvas);
        home.scroller.container = Make.Obj("Container", home.scroller.gameObject).GetComponent<RectTransform>();

        Make.Button("All Tracks", canvas, home, "OnAllTrack", "All tracks");
        Make.Button("Favourites", canvas, home, "OnFavorite", "Favourites");
        Make.Button("Settings", canvas, home, "OnSetting");
        Make.Button("Shop Map", canvas, home, "OnShopMap");
        Make.Button("Shop Character", canvas, home, "OnShopCharacter");
        Make.Text("Coin Text", Make.Add<CoinObject>("Coin", canvas).gameObject);

        PopupsFile.Build(canvas);
        SettingsPopupFile.Build(canvas);
        HomeRewardsFile.Build(canvas);
    }

    /// <summary>The star that rises from the favourite button; its animation ends by removing it.</summary>
    static GameObject FavoriteUp()
    {
        var star = Make.Image("Favorite Up", null).gameObject;
        star.AddComponent<AutoDestroy>();
        var animator = star.AddComponent<Animator>();
        animator.RegisterState(animator.DefaultState = "Favorite Up", (1f, "DestroyMyself"));
        return star;
    }

    static GameObject HomeSongCell()
    {
        var button = Make.Button("Home Song", null, null, null);
        var cell = button.gameObject.AddComponent<HomeSong>();
        button.onClick.AddPersistentListener(cell, "Select");
        var go = cell.gameObject;
        cell.topLine = Make.Image("Top Line", go);
        cell.bottomLine = Make.Image("Bottom Line", go);
        cell.levelBackgroundImg = Make.Image("Level Background", go);
        cell.levelImg = Make.Image("Level", go);
        cell.lockImg = Make.Image("Lock", go);
        cell.nameTxt = Make.Text("Name", go);
        cell.accuracyTxt = Make.Text("Accuracy", go);
        cell.starContainer = Make.Obj("Stars", go);
        cell.star_1_img = Make.Image("Star 1", cell.starContainer);
        cell.star_2_img = Make.Image("Star 2", cell.starContainer);
        cell.star_3_img = Make.Image("Star 3", cell.starContainer);
        cell.freeUnlock = Make.Text("Free Unlock", go, "FREE UNLOCK").gameObject;
        return go;
    }

    static GameObject HomeSongSelectedCell()
    {
        var cell = Make.Image("Home Song Selected", null).gameObject.AddComponent<HomeSongSelected>();
        var go = cell.gameObject;
        cell.background = go.GetComponent<Image>();
        cell.topLine = Make.Image("Top Line", go);
        cell.bottomLine = Make.Image("Bottom Line", go);
        cell.nameTxt = Make.Text("Name", go);
        cell.accuracyTxt = Make.Text("Accuracy", go);
        var stars = Make.Obj("Stars", go);
        cell.star_1_img = Make.Image("Star 1", stars);
        cell.star_2_img = Make.Image("Star 2", stars);
        cell.star_3_img = Make.Image("Star 3", stars);
        cell.favoritetBtn = Make.Button("Favorite", go, null, null);
        // The play button's children in the order HomeSongSelected indexes them.
        cell.playBtn = Make.Button("Play", go, cell, "OnPlay");
        Make.Text("Play Face", cell.playBtn.gameObject, "PLAY");
        Make.Text("Video", cell.playBtn.gameObject, "VIDEO").gameObject.SetActive(false);
        Make.Text("Video Ready", cell.playBtn.gameObject, "VIDEO READY").gameObject.SetActive(false);
        cell.need2StarsTxt = Make.Add<TextMeshProUGUI>("Need 2 Stars", go);
        cell.freeUnlock = Make.Text("Free Unlock", go, "FREE UNLOCK").gameObject;
        return go;
    }
}
