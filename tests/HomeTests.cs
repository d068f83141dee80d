using System;
using System.Linq;
using DataManager;
using UnityEngine;
using Xunit;

public class HomeTests
{
    static TestGame StartHome(bool isVideo = false)
    {
        // The override is static and outlives the game, so every test that passes true clears it
        // again in a finally block.
        Ads.RewardedVideoAd.FillOverride = isVideo ? "fill" : null;
        var game = new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        game.Run("wait 0.5");
        return game;
    }

    /// <summary>
    /// Gives null when no cell of that type shows the song, which is how a test sees that a plain
    /// cell was replaced by the selected one.
    /// </summary>
    static T Cell<T>(int id) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == "Song #" + id);

    [Fact]
    public void ListShowsLockStarsAccuracyAndFreeUnlock()
    {
        using var game = StartHome();
        // Song 1 stays locked; song 2 is unlocked with 2 of 3 stars, so its stars read enabled,
        // enabled, disabled.
        DataMusic.SetUnlock(2, true);
        DataMusic.SetStarAchieved(2, 2);
        DataMusic.SetSongAccuracy(2, 87);
        // Clicking All Tracks rebinds the list, so the cells show the data set after the scene
        // started.
        game.Run("click All Tracks", "wait 0.1");

        HomeSong locked = Cell<HomeSong>(1), song = Cell<HomeSong>(2);
        var home = HomeScene.Instance;
        Assert.True(locked.lockImg.gameObject.activeSelf);
        Assert.True(locked.freeUnlock.activeSelf);
        Assert.False(locked.starContainer.activeSelf);
        Assert.False(song.lockImg.gameObject.activeSelf);
        Assert.Equal(new[] { home.sprStarEnable, home.sprStarEnable, home.sprStarDisable },
            new[] { song.star_1_img.sprite, song.star_2_img.sprite, song.star_3_img.sprite });
        Assert.Contains("Accuracy: Accuracy 87%", game.Screen());
    }

    [Fact]
    public void SelectingASongExpandsItAndPlaysItsPreviewOnTheBeat()
    {
        using var game = StartHome();
        game.Run("click Song #2", "wait 0.2");

        Assert.Equal(2, DataMusic.GetSongSelected());
        Assert.NotNull(Cell<HomeSongSelected>(2));
        Assert.Null(Cell<HomeSong>(2));
        Assert.Equal(2, GameValue.CurrentMusicID);
        var source = SongManager.Instance.source;
        Assert.True(source.isPlaying);
        Assert.Equal("02_MorningRun.mp3", source.clip.name);
        var play = HomeSongSelected.Instance.playBtn.transform;
        // The play button pulses with the beat; wait up to 1 s for it to grow past its normal
        // scale.
        Assert.True(game.WaitFor(() => play.localScale.x > 1f, 1));
    }

    [Fact]
    public void FavouriteTogglesAndUnfavouringInFavouritesTakesTheSongOut()
    {
        using var game = StartHome();
        // The star that rises every 2 s from the button of a song not yet a favourite is removed after its rise.
        game.Run("wait 10");
        // Each star is removed before the next appears, so at most one exists at any time.
        Assert.InRange(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("Favorite Up")), 0, 1);
        game.Run("click Favorite", "wait 0.1");
        Assert.True(DataMusic.isFavorite(0));

        game.Run("click Favourites", "wait 0.1");
        Assert.Equal(new[] { "Song #0" }, UnityEngine.Object.FindObjectsOfType<EnhancedUI.EnhancedScroller.EnhancedScrollerCellView>().Select(c => c.name));

        game.Run("click Favorite", "wait 0.1");
        Assert.False(DataMusic.isFavorite(0));
        // Unfavouring while the Favourites tab shows removes the song's cell, leaving the list
        // empty.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EnhancedUI.EnhancedScroller.EnhancedScrollerCellView>());

        // The selected cell, reused by the scroller for a favourite song, stops the hint of the song it showed.
        game.Run("click All Tracks", "wait 0.1");
        DataMusic.SetFavorite(2, true);
        DataMusic.SetSongSelected(2);
        var cell = HomeSongSelected.Instance;
        Runtime.Run(() => cell.BindData(2, 2));
        game.Run("wait 1.1");
        // No star may appear for 3 s after the rebind, although song 2 is a favourite.
        Assert.False(game.WaitFor(() => UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().Any(i => i.name.StartsWith("Favorite Up")), 3));
    }

    [Fact]
    public void PlayingAgainRunsOnlyTheNewFinishTimer()
    {
        using var game = StartHome();
        var song = SongManager.Instance;
        var clip = GameValue.CurrentClip;
        var finished = new System.Collections.Generic.List<double>();
        Runtime.Run(() => song.Play(clip, null, false, () => finished.Add(Runtime.Clock)));
        game.Run("wait 2");
        double start = Runtime.Clock;
        Runtime.Run(() => song.Play(clip, null, false, () => finished.Add(Runtime.Clock)));
        // Measured from the second play, this runs 2 s past the clip's end, so a finish timer left
        // from the first play would have fired by now.
        game.Run("wait " + (clip.length + 2));
        // The finish callback runs once, a second after the clip played last ends.
        Assert.Single(finished);
        // Allows 0.1 s either side of the one-second delay after the clip ends.
        Assert.InRange(finished[0] - start, clip.length + 0.9, clip.length + 1.1);
    }

    [Fact]
    public void PlayOnAnUnlockedSongTakesOneNoteAndLoadsPlay()
    {
        using var game = StartHome();
        // Starting with 3 notes, one play leaves 2.
        GameValue.MusicNote = 3;
        game.Run("click Play", "wait 0.5");

        Assert.Equal("Play", game.Scene);
        Assert.Equal(2, GameValue.MusicNote);
    }

    [Fact]
    public void WithNoNotesAVideoGives15()
    {
        using var game = StartHome(true);
        try
        {
            GameValue.MusicNote = 0;
            Assert.Contains("short video to get", game.Run("click Play", "wait 0.1", "screen"));
            game.Run("click Yes", "wait 1");

            // A watched video raises the notes from 0 to 15 and keeps the scene on Home.
            Assert.Equal(15, GameValue.MusicNote);
            Assert.Equal("Home", game.Scene);
        }
        finally { Ads.RewardedVideoAd.FillOverride = null; }
    }

    [Fact]
    public void ALockedFreeUnlockSongIsUnlockedByAVideo()
    {
        using var game = StartHome(true);
        try
        {
            game.Run("click Song #1", "wait 0.2", "click Play", "wait 0.1");
            Assert.Contains("UNLOCK CHANCE", game.Screen());
            game.Run("click Yes", "wait 1");

            Assert.True(DataMusic.isUnlocked(1));
            Assert.False(Cell<HomeSongSelected>(1).freeUnlock.activeSelf);
        }
        finally { Ads.RewardedVideoAd.FillOverride = null; }
    }

    [Fact]
    public void AnotherLockedSongGetsOneTrialPlayByAVideoAndNoReplay()
    {
        using var game = StartHome(true);
        try
        {
            GameValue.MusicNote = 4;
            DataTutorial.SetTutorialPlay(false);
            game.Run("click Song #2", "wait 0.2", "click Play", "wait 0.1");
            Assert.Contains("WANT TO TRY?", game.Screen());
            // The next video loads once this one is watched: the play button shows its video face.
            game.Run("click Yes", "wait 0.5");
            // Child 2 of the play button is "Video Ready", after "Play Face" and "Video".
            Assert.True(HomeSongSelected.Instance.playBtn.transform.GetChild(2).gameObject.activeSelf);
            game.Run("wait 1");

            Assert.Equal("Play", game.Scene);
            // A trial play takes no note and leaves the song locked.
            Assert.Equal(4, GameValue.MusicNote);
            Assert.False(DataMusic.isUnlocked(2));

            // After a trial play, Replay goes back to Home instead of playing again.
            game.Run("tap", "wait 5", "click Replay", "wait 0.5");
            Assert.Equal("Home", game.Scene);
            Assert.Equal(4, GameValue.MusicNote);
        }
        finally { Ads.RewardedVideoAd.FillOverride = null; }
    }

    [Fact]
    public void WithoutVideosTheFreeUnlockSaysNoVideosOrNoInternet()
    {
        using var game = StartHome();
        game.Run("click Song #1", "wait 0.2", "click Play", "wait 0.1");
        Assert.Contains("No videos available", game.Screen());

        // The variable is process-wide, so it is cleared in finally, and the restart is what makes
        // the game read it.
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        try
        {
            game.Restart();
            Assert.True(game.WaitFor(() => game.Scene == "Home"));
            game.Run("wait 0.5", "click Play", "wait 0.1");
            Assert.Contains("Title: NO INTERNET", game.Screen());
            Assert.False(DataMusic.isUnlocked(1));
        }
        finally { Environment.SetEnvironmentVariable("GAME_OFFLINE", null); }
    }
}
