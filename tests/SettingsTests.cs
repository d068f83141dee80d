/*
 * Drives the Settings popup of a game started in this process through TestGame, using typed
 * commands such as clicks, typing and waits, then checks the printed output, the screen text and
 * static game values. The constructor gives each test instance a fresh store folder and clears
 * both sign-in accounts and the sync email. Dispose puts the account variables, email and sound
 * volumes back, because a restart in the same process keeps static state. Tests reach Settings
 * through OpenSettings, which can reuse a game after Restart so the same data folder carries over.
 * Sync tests then read the uploaded JSON save straight from the store folder.
 */
using System;
using System.Globalization;
using System.IO;
using EazyTools.SoundManager;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : IDisposable
{
    /// <summary>
    /// Account value shared by the sign-in tests; the name part shows in the welcome text, and the
    /// sync tests read a store file named after the address in the angle brackets.
    /// </summary>
    const string Ann = "Ann Lee <ann@mail.example>";

    public SettingsTests()
    {
        // A separate temp store per test instance keeps one test's uploads away from another's;
        // tests read this variable back to locate the save file.
        Environment.SetEnvironmentVariable("GAME_STORE_DIR", Directory.CreateTempSubdirectory("game-store").FullName);
        // Both accounts start cleared, so a test that never calls SetUser has no account to sign
        // in with, which SignInWithoutAccountFails relies on.
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_USER", null);
        Environment.SetEnvironmentVariable("GAME_GOOGLE_USER", null);
        SyncManager.Email = null;
    }

    /// <summary>A restart in this process keeps static state, so what these tests change is put back.</summary>
    public void Dispose()
    {
        SetUser(null);
        SyncManager.Email = null;
        // The chained assignment sets both volumes to 1f, undoing the 0 that
        // TogglesAreKeptAcrossStarts leaves in globalSoundsVolume.
        SoundManager.globalSoundsVolume = SoundManager.globalUISoundsVolume = 1f;
    }

    /// <summary>
    /// Sets both provider variables to the same account, so either button finds it; null clears
    /// both.
    /// </summary>
    static void SetUser(string account)
    {
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_USER", account);
        Environment.SetEnvironmentVariable("GAME_GOOGLE_USER", account);
    }

    /// <summary>
    /// Waits up to 30 simulated seconds for Home, then pauses 0.1 s before clicking; pass the game
    /// back in after Restart, which begins again from Loading.
    /// </summary>
    static TestGame OpenSettings(TestGame game = null)
    {
        game ??= new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        game.Run("wait 0.1", "click Settings");
        return game;
    }

    /// <summary>
    /// Looked up afresh on each read, so it finds whichever RateUI is currently loaded.
    /// </summary>
    static RateUI Rate => UnityEngine.Object.FindObjectOfType<RateUI>();

    [Fact]
    public void TogglesAreKeptAcrossStarts()
    {
        using var game = OpenSettings();
        // With all three switched off, these clicks play no sound and trigger no vibration, and
        // the global sound volume drops to 0.
        string output = game.Run("click Sound", "click Music", "click Vibration");
        Assert.DoesNotContain("SoundManager.PlaySound", output);
        Assert.DoesNotContain("Handheld.Vibrate", output);
        Assert.Equal(0f, SoundManager.globalSoundsVolume);

        // Restart keeps the data folder, so the off settings seen next must have been saved.
        game.Restart();
        OpenSettings(game);
        Assert.False(GameValue.SettingSoundAvailable || GameValue.SettingMusicAvailable || GameValue.SettingVibrationAvailable);
        Assert.DoesNotContain("SoundManager.PlaySound", game.Run("click Music"));
        // Turning vibration back on gives a vibration straight away, while music stays silent
        // because sound is still off.
        Assert.Contains("Handheld.Vibrate", game.Run("click Vibration"));

        // Closed by a caller, the popup runs the caller's callback once it is shut.
        bool closed = false;
        Runtime.Run(() => SettingController.Deactive(() => closed = true));
        game.Run("wait 0.5");
        Assert.True(closed);
    }

    [Fact]
    public void WithMusicOffTheSongFadesStillEndAndCallBack()
    {
        using var game = OpenSettings();
        // Waiting 0.5 s after Close lets the popup finish shutting before the song is inspected.
        game.Run("click Music", "click Settings Close", "wait 0.5");
        Assert.False(GameValue.SettingMusicAvailable);
        var song = SongManager.Instance;
        Assert.True(song.source.isPlaying);

        int calls = 0;
        // Both fades start in the same frame; a count of 2 after 1 s shows each one still finishes
        // and calls back while music is off.
        Runtime.Run(() => { song.increaseVolumeTo(1f, 0.5f, () => calls++); song.decreaseVolumeTo(0f, 0.5f, () => calls++); });
        game.Run("wait 1");
        Assert.Equal(2, calls);

        bool stopped = false;
        Runtime.Run(() => song.StopWithEffect(0.5f, () => stopped = true));
        game.Run("wait 1");
        Assert.True(stopped);
        Assert.False(song.source.isPlaying);
    }

    [Fact]
    public void FacebookSignInShowsNameAndAvatarAndLastsUntilLogOut()
    {
        SetUser(Ann);
        using var game = OpenSettings();
        game.Run("click Facebook", "wait 1");
        Assert.Contains("Avatar Text: Welcome back, Ann Lee !", game.Screen());
        // Sign-in stores the avatar as a local file, which log out must delete again.
        Assert.True(File.Exists(FacebookManager.LocalPathAvatar()));

        game.Restart();
        OpenSettings(game);
        Assert.Contains("Welcome back, Ann Lee !", game.Screen());
        Assert.NotNull(UserLogin.Profile.Avatar);

        // Log out needs the Yes confirmation, and afterwards the Google button shows again.
        game.Run("click Log Out", "click Yes", "wait 1");
        Assert.Contains("Text: Google", game.Screen());
        Assert.False(File.Exists(FacebookManager.LocalPathAvatar()));
        game.Restart();
        OpenSettings(game);
        var screen = game.Screen();
        Assert.DoesNotContain("Welcome back", screen);
        Assert.Contains("Text: Facebook", screen);
        Assert.Contains("Text: Google", screen);
    }

    [Fact]
    public void SignInWithoutAccountFails()
    {
        using var game = OpenSettings();
        game.Run("click Google", "wait 0.1");
        Assert.Contains("Failed Login!", game.Screen());
        Assert.False(UserLogin.Profile.IsValidToFakeLogin);
    }

    [Fact]
    public void SignInOnAnotherDataFolderBringsTheSaveBack()
    {
        SetUser(Ann);
        // The first game is disposed at the block's end; the second gets a new data folder but
        // shares the store folder set in the constructor.
        using (var first = OpenSettings())
        {
            GameValue.Coin = 120;
            GameValue.MusicNote = 7;
            DataManager.DataMusic.SetUnlock(2, true);
            DataManager.DataMusic.SetFavorite(2, true);
            DataManager.DataMusic.SetStarAchieved(2, 3);
            // The upload is written under en-US and read back under de-DE, whose decimal separator
            // differs, so the save must load across locales.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try { first.Run("click Google", "wait 1"); }
            finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
        }

        // A device that never uploaded takes the whole save, even a lower coin count, on another locale.
        using var second = OpenSettings();
        // The local 500 is higher than the uploaded 120, yet the uploaded save still wins.
        GameValue.Coin = 500;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { second.Run("click Google", "wait 0.5"); }
        finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
        Assert.Contains("Syncing your data...", second.Screen());
        second.Run("wait 3");
        Assert.Contains("Coin Text: 120", second.Screen());
        Assert.Equal(7, GameValue.MusicNote);
        Assert.True(DataManager.DataMusic.isUnlocked(2) && DataManager.DataMusic.isFavorite(2));
        Assert.Equal(3, DataManager.DataMusic.GetStarAchieved(2));
    }

    [Fact]
    public void AnOlderSaveWithFewerSongsFromAnotherDeviceIsMerged()
    {
        SetUser(Ann);
        using var game = OpenSettings();
        game.Run("click Google", "wait 1");
        var file = Path.Combine(Environment.GetEnvironmentVariable("GAME_STORE_DIR"), "ann@mail.example.json");
        var save = JObject.Parse(File.ReadAllText(file));
        // Keeping only the first level_music entry makes the save look like one from a build with
        // fewer songs.
        save["level_music"] = new JArray(save["level_music"][0]);
        save["coin"] = 900;
        save["item_character"][2]["is_unlocked"] = true;
        // A different token marks the save as written by another device.
        save["token"] = "another-device";
        File.WriteAllText(file, save.ToString());

        // After the restart the game syncs without a new sign-in click; the merge keeps the file's
        // 900 coins and its unlocked character 2.
        game.Restart();
        OpenSettings(game);
        game.Run("wait 3");
        Assert.Contains("Coin Text: 900", game.Screen());
        Assert.True(DataManager.DataCharacter.isUnlocked(2));
    }

    [Fact]
    public void ChangeAfterFirstSignInIsUploadedBySet()
    {
        SetUser(Ann);
        using var game = OpenSettings();
        game.Run("click Google", "wait 1");
        GameValue.Coin = 55;
        // Set uploads the change; the file then holds compact JSON with "coin":55, and the changed
        // flag is cleared.
        SyncManager.Set();
        game.Run("wait 1");
        var saved = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_STORE_DIR"), "ann@mail.example.json"));
        Assert.Contains("\"coin\":55", saved);
        Assert.False(UserModel.IsDataChanged);
    }

    [Fact]
    public void FiveHeartsOpenTheStoreReview()
    {
        using var game = OpenSettings();
        game.Run("click Rate Us");
        Assert.Contains("Rate Title: LOVE US?", game.Screen());
        Assert.Contains("Application.OpenURL: " + Constants.LinkStore_Android, game.Run("click Heart 5"));
        Assert.Contains("Rate Title: THANK YOU!", game.Screen());
    }

    [Fact]
    public void FewerHeartsOpenFeedbackThatMailsSupport()
    {
        using var game = OpenSettings();
        game.Run("click Rate Us", "click Heart 4");
        Assert.Contains("Rate Title: FEEDBACK", game.Screen());
        var sent = game.Run("type Mail Input ann@mail.example", "type Content Input More songs", "click Send");
        Assert.Contains("Application.OpenURL: mailto:" + Constants.MailSupport, sent);
        // The body is URL-encoded: the address, two line breaks, then the text, with @ as %40,
        // line break as %0A and space as %20.
        Assert.Contains("ann%40mail.example%0A%0AMore%20songs", sent);
        Assert.Contains("Rate Title: THANK YOU!", game.Screen());
    }

    [Fact]
    public void FeedbackWithEmptyOrInvalidMailIsNotSent()
    {
        using var game = OpenSettings();
        game.Run("click Feedback");
        // "type Mail Input" with no text leaves the address empty.
        game.Run("type Mail Input", "type Content Input More songs");
        Assert.DoesNotContain("OpenURL", game.Run("click Send"));
        // An address without a dotted domain is refused with an error, and nothing is opened.
        Assert.Contains("Mail Error: Email is invalid", game.Run("type Mail Input ann@mail", "click Send"));
        Assert.Contains("Rate Title: FEEDBACK", game.Screen());
        // After a refused send, the popup stays on FEEDBACK with the Send button still usable.
        Assert.True(Rate.SendButton.interactable);
    }
}
