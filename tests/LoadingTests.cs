using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void FirstStartDownloadsEverySongWithRisingProgressThenOpensHome()
    {
        using var game = new TestGame();
        Assert.Equal("Loading", game.Scene);
        Assert.Contains("Download Text: 0%", game.Screen());
        Assert.Equal(100, MusicModel.List.Count);
        // After 0.15 seconds the percentage must be strictly between 0 and 100, so progress has to
        // be reported during the download and not only once it ends.
        game.Run("wait 0.15");
        var percent = int.Parse(Regex.Match(game.Screen(), @"Download Text: (\d+)%").Groups[1].Value);
        Assert.InRange(percent, 1, 99);

        Assert.True(game.WaitFor(() => game.Scene == "Home", 10));
        // Home reports three songs from the config, although the list held 100 entries while
        // loading.
        Assert.Equal(3, Constants.SongTotal);
        Assert.Equal("Dance Night Away", MusicModel.List[0].Name);
        Assert.True(MusicModel.List[1].IsFreeUnlock);
        Assert.Equal(300, Constants.GetCharacterCost(1));
        Assert.Equal("help@game-support.example", Constants.MailSupport);
        foreach (var song in new[] { "00_DanceNightAway", "01_NeonSteps", "02_MorningRun" })
        {
            Assert.True(File.Exists(Path.Combine(game.DataDir, "Music", song + ".mp3")));
            Assert.True(File.Exists(Path.Combine(game.DataDir, "Beat", song + ".txt")));
        }

        // Only output after this mark is checked, so the first start's download lines are not
        // counted.
        int restart = game.Output.Length;
        game.Restart();
        Assert.True(game.WaitFor(() => game.Scene == "Home", 10));
        Assert.DoesNotContain("Start Downloading", game.Output.Substring(restart));
    }

    [Fact]
    public void AFailedDownloadAsksForARetryAndTheNextStartFetchesTheFileAgain()
    {
        var served = Path.Combine(WebServer.DataFolder, "game-assets", "beat_text", "02_MorningRun.txt");
        // Hiding one served beat file makes the first start fail. The finally block puts it back
        // even when an assert throws.
        File.Move(served, served + ".away");
        TestGame game;
        try
        {
            game = new TestGame();
            Assert.True(game.WaitFor(() => game.Screen().Contains("Title: SOMETHING WRONG"), 10));
            game.Run("click OK");
            Assert.True(game.Host.Quit);
        }
        finally { File.Move(served + ".away", served); }

        // The game is disposed only here, after the file is back, so the restart can fetch it.
        using (game)
        {
            game.Restart();
            Assert.True(game.WaitFor(() => game.Scene == "Home", 10));
            Assert.Equal(File.ReadAllText(served), File.ReadAllText(Path.Combine(game.DataDir, "Beat", "02_MorningRun.txt")));
        }
    }

    [Fact]
    public void OfflineWithACachedConfigStartsFromIt()
    {
        using var game = new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home", 10));
        // This is set only after a first online start has cached the config. The finally block
        // clears it for later tests.
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        try
        {
            game.Restart();
            Assert.True(game.WaitFor(() => game.Scene == "Home", 10));
            Assert.Contains("checkJsonAvailable: true", game.Output);
            Assert.Equal(3, Constants.SongTotal);
        }
        finally { Environment.SetEnvironmentVariable("GAME_OFFLINE", null); }
    }

    [Fact]
    public void OfflineWithoutCacheAsksForInternetAndQuitsOnOk()
    {
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        try
        {
            using var game = new TestGame();
            var screen = game.Run("wait 1", "screen");
            Assert.Contains("Title: NO INTERNET", screen);
            // Showing the dialog alone does not quit. Only the OK click does.
            Assert.False(game.Host.Quit);
            game.Run("click OK");
            Assert.True(game.Host.Quit);
            Assert.Equal("Loading", game.Scene);
        }
        finally { Environment.SetEnvironmentVariable("GAME_OFFLINE", null); }
    }
}
