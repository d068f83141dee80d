// Stand-in for the "Play" scene file, its prefabs (the path pieces of its pools, the pickups, the
// characters, the effects) and the Resources prefabs its scripts load. Path pieces have their pivot at
// the start of the piece, so a child anchored half a piece below the centre sits at the piece's start.
using AudioVisualizer;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static class PlaySceneFile
{
    const float LINE = 392.5937f;

    [Scene("Play")]
    static void Build()
    {
        var camera = Make.Obj("Main Camera", (Transform)null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraPlay>();
        camera.transform.localPosition = new Vector3(0, 0, CameraPlay.Z_DEFAULT);
        // The song player Home keeps across scenes, made here when Play starts without it.
        if (SingletonMono<SongManager>.IsNull()) BuildSongManager();

        var gameplay = Make.Obj("Canvas Gameplay");
        gameplay.AddComponent<Canvas>();
        gameplay.AddComponent<CameraShake>();
        Make.Rect(gameplay, 1080, 1920);
        var background = Make.Obj("Background", gameplay).AddComponent<BackgroundPlay>();
        background.backgroundImg = Make.Image("Background Image", background.gameObject, 1080, 1920);
        background.colors = new[] { new Color(0.2f, 0.4f, 1f), new Color(0.2f, 0.8f, 0.4f), new Color(0.6f, 0.3f, 1f), new Color(1f, 0.3f, 0.3f) };
        background.particle = Make.Add<ParticleSystem>("Particle", background.gameObject);
        background.sprMapLine = Make.Sprites(4);
        background.sprMapCircle = Make.Sprites(4);
        background.sprMapStart = Make.Sprites(4);
        var move = Make.Obj("Move Object", gameplay);
        foreach (var pool in new[] { "Map", "Jump", "Long Tap Jump", "Jump Barrier", "Long Tap Barrier", "Circle Node", "Pick-up Point" })
            Make.Add<SpawnPool>(pool, move).poolName = pool;

        var canvasCharacter = Make.Obj("Canvas Character");
        canvasCharacter.AddComponent<Canvas>();

        var ui = Make.Obj("Canvas UI");
        ui.AddComponent<Canvas>();
        var bar = BuildCompleteBar(ui);
        var rank = Make.Text("Rank Tap Text", ui).gameObject.AddComponent<RankTapText>();
        var tapToStart = Make.Text("Tap To Start", ui, "TAP TO START").gameObject;
        var hand = Make.Image("Hand Circle", ui);
        var handAnimator = hand.gameObject.AddComponent<Animator>();
        // Unity's Animator has no RegisterState method and takes its states from an Animator
        // Controller asset; this stub's Animator instead has the "Hand Circle" state registered
        // here in code.
        handAnimator.RegisterState("Hand Circle");
        var handTutorial = hand.gameObject.AddComponent<HandTutorial>();
        Make.Add<SpawnPool>("Road", ui).poolName = "Road";
        Make.Add<SpawnPool>("Canvas UI", ui).poolName = "Canvas UI";

        var controller = Make.Obj("Scene Controller", (Transform)null, "Scene Controller");
        var play = controller.AddComponent<PlayScene>();
        controller.AddComponent<PlayValue>();
        Make.Button("Home", ui, play, "OnHome", "HOME");
        var continuePopup = Make.Obj("Continue Popup", ui).AddComponent<ContinueController>();
        continuePopup.Frame = Make.Obj("Frame", continuePopup.gameObject);
        Make.Text("Title", continuePopup.Frame, "GAME OVER");
        continuePopup.continueBtn = Make.Button("Continue", continuePopup.Frame, continuePopup, "OnContinue", "CONTINUE").gameObject;
        Make.Button("Replay", continuePopup.Frame, continuePopup, "OnReplay", "REPLAY");
        Make.Button("Back Home", continuePopup.Frame, continuePopup, "OnHome", "HOME");
        continuePopup.Frame.SetActive(false);
        var sharing = Make.Obj("Popup Sharing", ui).AddComponent<PopupSharing>();
        sharing.Background = Make.Image("Background", sharing.gameObject).gameObject;
        sharing.Frame = Make.Obj("Frame", sharing.gameObject);
        sharing.Frame.AddComponent<CanvasGroup>();
        Make.Button("Share Score", sharing.Frame, sharing, "OnShareScore", "SHARE SCORE");
        Make.Button("Share Video", sharing.Frame, sharing, "OnShareVideo", "SHARE VIDEO");
        Make.Button("Close", sharing.Frame, sharing, "OnClose");
        sharing.Background.SetActive(false);
        sharing.Frame.SetActive(false);
        PopupsFile.Build(ui);

        play.canvasCharacter = canvasCharacter;
        play.canvasGameplay = gameplay;
        play.canvasUI = ui;
        play.ndMoveObject = move;
        play.rankTapText = rank;
        play.tapToStartTxt = tapToStart;
        play.continueController = continuePopup;
        play.tutHandCircleAnim = handAnimator;
        play.handTutorial = handTutorial;
        play.preCharacter = ShopCharacterFile.Characters();
        play.CharacterScale = Enumerable.Repeat(1f, Constants.CharacterTotal).ToArray();
        play.preLineStraight = Runtime.MakePrefab(Piece("Line", LINE, true));
        var mask = Piece("Line Mask", LINE, true);
        mask.AddComponent<Mask>();
        Make.Image("Line", mask, 130, LINE);
        play.preLineStraightMask = Runtime.MakePrefab(mask);
        play.preLineJump = Runtime.MakePrefab(Piece("Line Jump", 191.36f, false));
        play.preJumpEffect = Runtime.MakePrefab(BuildJumpPoint());
        play.preJumpBarrier = Runtime.MakePrefab(Piece("Jump Barrier", 157.03748f, true));
        play.preJumpBarrier.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        play.preJumpBarrier.GetComponent<BoxCollider2D>().offset = Vector2.zero;
        play.preLongTapNode = Runtime.MakePrefab(BuildLongTapNode());
        var circle = Make.Image("Circle Node", null, 130, 130);
        circle.gameObject.AddComponent<CircleCollider2D>().radius = 65;
        play.preCircleNode = Runtime.MakePrefab(circle.gameObject);
        play.preCircleTutText = Runtime.MakePrefab(Make.Text("Circle Tut", null).gameObject);
        play.prePickupStar = Runtime.MakePrefab(BuildPickupStar());
        var note = Make.Image("Pickup Note", null);
        note.tag = "Pickup Point Note";
        note.gameObject.AddComponent<PickupPointNote>();
        note.gameObject.AddComponent<CircleCollider2D>().radius = 40;
        play.prePickupCircle = Runtime.MakePrefab(note.gameObject);
        var pickupMove = Make.Image("Pickup Move", null);
        pickupMove.gameObject.AddComponent<PickupPointMove>();
        pickupMove.gameObject.AddComponent<TrailRenderer>();
        play.prePickupMove = Runtime.MakePrefab(pickupMove.gameObject);
        play.preSfxStarReached = Runtime.MakePrefab(Make.Image("Star Reached", null).gameObject);
        play.preSfxMusicNoteWin = Runtime.MakePrefab(BuildMusicNoteWin());
    }

    static void BuildSongManager()
    {
        var go = Make.Obj("SongManager");
        var source = go.AddComponent<AudioSource>();
        var songManager = go.AddComponent<SongManager>();
        songManager.source = source;
        songManager.sampler = go.AddComponent<AudioSampler>();
        songManager.listener = go.AddComponent<AudioEventListener>();
    }

    /// <summary>A path piece: its collider covers the piece from its start, where its pivot is.</summary>
    static GameObject Piece(string name, float length, bool collider)
    {
        var image = Make.Image(name, null, 130, length);
        image.rectTransform.pivot = new Vector2(0.5f, 0f);
        if (collider)
        {
            var box = image.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(130, length);
            box.offset = new Vector2(0, length / 2);
        }
        return image.gameObject;
    }

    static GameObject BuildJumpPoint()
    {
        var point = Make.Image("Jump Point", null, 130, 130);
        point.tag = "Jump Point";
        point.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(130, 130);
        Make.Image("Effect", point.gameObject);
        point.gameObject.AddComponent<JumpPoint>().tapTxt = Make.Text("Tap", point.gameObject, "TAP");
        Make.Image("Hand", point.gameObject);
        return point.gameObject;
    }

    static GameObject BuildLongTapNode()
    {
        var node = Make.Obj("Long Tap Node", (Transform)null, "Long Tap Node");
        node.AddComponent<BoxCollider2D>().size = new Vector2(130, 130);
        Make.Image("Circle", node);
        Make.Text("Text", node, "HOLD");
        Make.Image("Holding", node).gameObject.SetActive(false);
        Make.Image("Hand", node);
        return node;
    }

    static GameObject BuildPickupStar()
    {
        var star = Make.Obj("Pickup Star", (Transform)null, "Pickup Point Star");
        star.AddComponent<PickupPointStar>();
        // The "PickupPointStar" state is registered in code on this stub Animator, as with the
        // hand, where Unity would read it from an Animator Controller asset.
        star.AddComponent<Animator>().RegisterState("PickupPointStar");
        star.AddComponent<CircleCollider2D>().radius = 40;
        Make.Image("Glow", star);
        Make.Image("Star", star);
        return star;
    }

    static GameObject BuildMusicNoteWin()
    {
        var win = Make.Obj("Music Note Win").AddComponent<MusicNoteWin>();
        win.animator = win.gameObject.AddComponent<Animator>();
        win.animator.enabled = false;
        win.Colors = new Color[8];
        win.Notes = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            win.Colors[i] = new Color(i / 8f, 1 - i / 8f, 1);
            win.Notes[i] = Make.Image("Note " + i, win.gameObject).gameObject;
        }
        return win.gameObject;
    }

    static GameObject BuildCompleteBar(GameObject ui)
    {
        var bar = Make.Obj("Complete Bar", ui).AddComponent<PlayCompleteBar>();
        bar.roadBgImg = Make.Image("Road", bar.gameObject, 900, 20);
        bar.roadBgEffectImg = Make.Image("Road Effect", bar.gameObject, 900, 20);
        bar.roadCurrentCompleteImg = Make.Image("Road Complete", bar.gameObject, 0, 20);
        bar.mileStone_1_Start = Make.Image("Milestone Start", bar.gameObject);
        bar.milestone_1_Img = Make.Image("Milestone 1", bar.gameObject);
        bar.milestone_2_Img = Make.Image("Milestone 2", bar.gameObject);
        bar.milestone_3_Img = Make.Image("Milestone 3", bar.gameObject);
        bar.character = Make.Obj("Bar Character", bar.gameObject);
        Make.Image("Icon", bar.character);
        return bar.gameObject;
    }

    [Prefab("Prefabs/Character Effect/FX_destroy")]
    static GameObject FxDestroy() => Make.Add<ParticleSystem>("FX_destroy", (GameObject)null).gameObject;
}
