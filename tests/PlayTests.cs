using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DataManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : IDisposable
{
    public void Dispose() => SyncManager.Email = null;

    static float SongTime => SingletonMono<SongManager>.Instance.GetSourceTime();
    static PlayStatus Status => SingletonMono<PlayScene>.Instance.Status;

    static float[] Beats(TestGame game) => File.ReadAllLines(Path.Combine(game.DataDir, "Beat", "00_DanceNightAway.txt"))
        .Select(line => float.Parse(line, CultureInfo.InvariantCulture)).ToArray();

    /// <summary>Reaches Home, then opens Play on song 0, tutorial done, as Home's play button does.</summary>
    static TestGame StartPlay()
    {
        var game = new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        DataTutorial.SetTutorialPlay(false);
        LoadPlay(game);
        return game;
    }

    static void LoadPlay(TestGame game)
    {
        GameValue.CurrentMusicID = 0;
        GameValue.CurrentClip = AudioClip.FromMp3("00_DanceNightAway.mp3", File.ReadAllBytes(Path.Combine(game.DataDir, "Music", "00_DanceNightAway.mp3")));
        Runtime.Run(() => SceneManager.LoadScene("Play"));
        game.Run("wait 0.5");
    }

    /// <summary>Runs frames until the song reaches the time, then the command.</summary>
    static void At(TestGame game, float time, string command)
    {
        for (int frame = 0; SongTime < time - 1 / 120f && frame < 3000; frame++) game.Run("wait 0.016");
        game.Run(command);
    }

    /// <summary>The right input on nodes from..to-1, by the beat gaps: a hold on a node 1.5 s or more
    /// before the next beat (not on the last two) and its release on the next beat; a tap on the
    /// others, jumps included.</summary>
    static void PlayNodes(TestGame game, int from, int to)
    {
        var beats = Beats(game);
        bool held = false;
        for (int i = from; i < to; i++)
        {
            if (held)
            {
                At(game, beats[i], "release");
                held = false;
                continue;
            }
            held = i < beats.Length - 2 && beats[i + 1] - beats[i] >= 1.5f;
            At(game, beats[i], held ? "hold" : "tap");
        }
    }

    /// <summary>Plays the whole song right, to the end of the win animation.</summary>
    static void WinSong(TestGame game)
    {
        game.Run("tap");
        PlayNodes(game, 0, Beats(game).Length - 1);
        // The last leg runs to the song's end, 2.8 s on, then the win animation.
        game.Run("wait 5");
        Assert.Equal(PlayStatus.GAME_OVER, Status);
    }

    [Fact]
    public void RightInputOnEveryBeatWinsWithThreeStarsAndUnlocksTheNextSong()
    {
        using var game = StartPlay();
        WinSong(game);
        Assert.Contains("SoundManager.PlaySound: Character Jump", game.Output);
        var bar = PlayCompleteBar.Instance;
        Assert.Equal(bar.roadBgImg.rectTransform.sizeDelta.x, bar.roadCurrentCompleteImg.rectTransform.sizeDelta.x);
        game.Run("click Home", "wait 0.5");
        Assert.Equal("Home", game.Scene);
        var home = game.Screen();
        Assert.Contains("Accuracy 100%", home);
        Assert.DoesNotContain("FREE UNLOCK", home);
        Assert.Equal(3, DataMusic.GetStarAchieved(0));
        Assert.Equal(100, DataMusic.GetSongAccuracy(0));
        Assert.True(DataMusic.isUnlocked(1));
    }

    /// <summary>Starts the run and plays the nodes before one right; returns the song time of the
    /// loss that follows the inputs given.</summary>
    static float LoseAfter(TestGame game, int node, params (float time, string command)[] inputs)
    {
        game.Run("tap");
        PlayNodes(game, 0, node);
        foreach (var input in inputs) At(game, input.time, input.command);
        Assert.True(game.WaitFor(() => Status == PlayStatus.GAME_OVER, 5));
        return SingletonMono<SongManager>.Instance.GetLastCurrentTime();
    }

    [Fact]
    public void NoInputLosesAtTheFirstNodeWithoutAContinue()
    {
        using var game = StartPlay();
        var beats = Beats(game);
        Assert.InRange(LoseAfter(game, 0), beats[0], beats[0] + 0.3f);
        game.Run("wait 3");
        var screen = game.Screen();
        Assert.Contains("REPLAY", screen);
        Assert.DoesNotContain("CONTINUE", screen);
    }

    [Fact]
    public void AnEarlyReleaseLoses()
    {
        using var game = StartPlay();
        var beats = Beats(game);
        // Node 5 is 1.7 s before the next beat: a hold, let go half a second in.
        Assert.InRange(LoseAfter(game, 5, (beats[5], "hold"), (beats[5] + 0.5f, "release")), beats[5] + 0.5f, beats[5] + 0.8f);
    }

    [Fact]
    public void AHoldGrowsTheShapeToThreeTimesItsOwnScale()
    {
        using var game = StartPlay();
        var character = UnityEngine.Object.FindObjectOfType<Character>();
        // A character drawn at half size, as the scene's scale list may give it.
        character.transform.localScale = Vector3.one * 0.5f;
        float shape = character.shape.transform.localScale.x;
        game.Run("tap");
        PlayNodes(game, 0, 5);
        At(game, Beats(game)[5], "hold");
        game.Run("wait 0.3");
        Assert.Equal(shape * 3f, character.shape.transform.localScale.x, 3);
    }

    [Fact]
    public void ACircleOnceARateHitIsHitAgainAsANote()
    {
        using var game = StartPlay();
        var rate = new PoolElement(TypePoolObject.CIRLE_RATE_HIT);
        Runtime.Run(() => rate.SpawnGameGO());
        game.Run("wait 0.1");
        var circle = rate.GetGameGO(false);
        var note = new PoolElement(TypePoolObject.NOTE_CIRCLE);
        Runtime.Run(() => { rate.DespawnGameGO(); note.SpawnGameGO(); });
        Assert.Same(circle, note.GetGameGO(false));
        var collider = circle.GetComponent<CircleCollider2D>();
        Assert.True(collider != null && collider.enabled);
    }

    [Fact]
    public void LostAfterTheFirstStarItContinuesFromThatStarAfterAVideo()
    {
        Ads.RewardedVideoAd.FillOverride = "fill";
        try
        {
            using var game = StartPlay();
            var beats = Beats(game);
            // The first star lies on node 7 (a third of the 21 nodes); node 8 is a jump, missed.
            Assert.InRange(LoseAfter(game, 8), beats[8], beats[8] + 0.3f);
            game.Run("wait 3", "click Continue", "wait 0.5");
            Assert.Equal(PlayStatus.TAP_TO_START, Status);
            game.Run("tap");
            Assert.InRange(SongTime, beats[7], beats[7] + 0.1f);
            PlayNodes(game, 8, 11);
            game.Run("wait 0.3");
            Assert.Equal(PlayStatus.PLAY, Status);
            Assert.True(SongTime > beats[10]);
        }
        finally
        {
            Ads.RewardedVideoAd.FillOverride = null;
        }
    }

    [Fact]
    public void PauseStopsTheRunAndATapAfterResumingGoesOn()
    {
        using var game = StartPlay();
        var beats = Beats(game);
        game.Run("tap");
        PlayNodes(game, 0, 3);
        Assert.Contains("Everyplay.PauseRecording", game.Run("pause"));
        var map = GameObject.Find("Move Object").transform.localPosition;
        float time = SongTime;
        game.Run("wait 2", "resume", "wait 1");
        Assert.Equal(PlayStatus.PAUSE, Status);
        Assert.Equal(time, SongTime);
        Assert.Equal(map, GameObject.Find("Move Object").transform.localPosition);
        Assert.Contains("Everyplay.ResumeRecording", game.Run("tap"));
        PlayNodes(game, 3, 5);
        game.Run("wait 0.3");
        Assert.Equal(PlayStatus.PLAY, Status);
        Assert.True(SongTime > beats[4]);
    }

    [Fact]
    public void TheFirstPlayRunsTheTutorialOnceAndTheSecondHasNone()
    {
        string store = Directory.CreateTempSubdirectory("game-store").FullName;
        Environment.SetEnvironmentVariable("GAME_STORE_DIR", store);
        Environment.SetEnvironmentVariable("GAME_GOOGLE_USER", "Ann Lee <ann@mail.example>");
        using var game = new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        game.Run("wait 0.1", "click Settings", "click Google", "wait 1");
        Environment.SetEnvironmentVariable("GAME_GOOGLE_USER", null);
        LoadPlay(game);
        var beats = Beats(game);
        game.Run("tap");
        Assert.Equal(PlayStatus.TUTORIAL, Status);
        Assert.Contains("25%", game.Screen());
        // The song stops at the first node, with the hand, until its tap.
        game.Run("wait 3");
        Assert.InRange(SongTime, beats[0], beats[0] + 0.02f);
        Assert.Equal("Hand Circle", SingletonMono<PlayScene>.Instance.tutHandCircleAnim.CurrentState);
        PlayNodes(game, 0, beats.Length - 1);
        game.Run("wait 5");
        Assert.False(DataTutorial.GetTutorialPlay());
        Assert.Contains("\"is_done_tutorial\":true", File.ReadAllText(Path.Combine(store, "ann@mail.example.json")));

        game.Run("click Home", "wait 0.5");
        LoadPlay(game);
        game.Run("tap");
        Assert.Equal(PlayStatus.PLAY, Status);
        Assert.DoesNotContain("25%", game.Screen());
    }

    [Fact]
    public void AWonRunOffersSharingItsScoreAndItsRecording()
    {
        using var game = StartPlay();
        WinSong(game);
        var video = game.Run("click Share Video");
        string file = SingletonMono<VideoRecorder>.Instance.FilePath;
        Assert.True(File.Exists(file));
        Assert.Contains("Everyplay.PlayLastRecording: " + file, video);
        Runtime.Run(() => PopupSharing.Activate());
        Assert.Contains("NativeShare.Share: subject=\"Dancing Balls\" text=\"Are you better than me at this game?", game.Run("click Share Score"));
        // Closed by a caller, the popup runs the caller's callback once it is shut.
        bool closed = false;
        Runtime.Run(() => { PopupSharing.Activate(); PopupSharing.Deactive(() => closed = true); });
        game.Run("wait 0.5");
        Assert.True(closed);
    }
}
