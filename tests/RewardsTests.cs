using System;
using DataManager;
using Xunit;

public class RewardsTests
{
    /// <summary>
    /// Takes the first gift from Home. This starts the gift, spin and note countdowns and leaves 5
    /// notes.
    /// </summary>
    static TestGame HomeWithFirstGift()
    {
        var game = new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        game.Run("click Free Gift Button", "wait 0.1");
        return game;
    }

    [Fact]
    public void FirstGiftRaisesNotesAndStartsTheCountdowns()
    {
        using var game = new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        Assert.Contains("Free Gift Text: FREE GIFT", game.Screen());
        // Before the first gift, pause and resume print nothing but the cancel line, so no
        // notification is scheduled.
        Assert.Equal("", game.Run("pause", "resume").Replace("NotificationManager.CancelAll\n", ""));

        var output = game.Run("click Free Gift Button", "wait 1.1", "screen");
        Assert.Contains("Spin Open Chest", output);
        Assert.Contains("Music Note Text: 5", output);
        Assert.Contains("Music Note Cooldown: 14:59", output);
        Assert.Contains("Free Gift Text: 04:59", output);
        Assert.Contains("Free Spin Text: 09:59", output);
        Assert.True(DataTutorial.GetFirstGift() && DataTime.GetGift_FirstTime() && DataTime.GetSpin_FirstTime());
    }

    [Fact]
    public void GiftIsReadyAgainAfterItsCountdown()
    {
        using var game = HomeWithFirstGift();
        game.Run("click Free Gift Button", "wait 1");
        Assert.Equal(5, GameValue.MusicNote);

        // The gift countdown is 300 seconds; 04:59 shows just after taking it.
        Assert.Contains("Free Gift Text: FREE GIFT", game.Run("wait 300", "screen"));
        game.Run("click Free Gift Button", "wait 0.1");
        Assert.Equal(10, GameValue.MusicNote);
    }

    [Fact]
    public void SpinAfterItsCountdownUnlocksACharacterByItsWeight()
    {
        using var game = HomeWithFirstGift();
        // This weight dwarfs the others, so the roll lands on a character.
        Constants.SpinRollRatio_Character = 1000000;
        // The spin countdown is 600 seconds; 09:59 shows just after the first gift.
        Assert.Contains("Free Spin Text: FREE SPIN", game.Run("wait 600", "screen"));

        var output = game.Run("click Free Spin Button", "wait 2", "screen");
        Assert.Contains("Spin Roll End", output);
        Assert.Contains("Spin Reward Character", output);
        Assert.Contains("You got character", output);
        Assert.Contains("Free Spin Text: 09:5", output);
        // Exactly one of the 13 characters ends up unlocked.
        Assert.Single(System.Linq.Enumerable.Range(0, 13), DataCharacter.isUnlocked);
    }

    [Fact]
    public void SpinOfCoinsAddsThemWithTheirPlus()
    {
        using var game = HomeWithFirstGift();
        Constants.SpinRollRatio_Coin_500 = 1000000;
        game.Run("wait 600");

        game.Run("click Free Spin Button");
        Assert.True(game.WaitFor(() => GameValue.Coin == 500, 3));
        Assert.Contains("+500", game.Screen());
        Assert.Contains("Coin Text: 500", game.Run("wait 1", "screen"));
    }

    [Fact]
    public void SpinWithEveryCharacterUnlockedIsAMiss()
    {
        using var game = HomeWithFirstGift();
        Constants.SpinRollRatio_Character = 1000000;
        for (int i = 0; i < 13; i++) DataCharacter.SetUnlock(i, true);
        // Marks the spin ready directly instead of waiting out the 600 seconds.
        FreeSpin.isReady = true;

        var output = game.Run("click Free Spin Button", "wait 2");
        Assert.Contains("Spin Reward Fail", output);
        // A miss adds nothing, so the count stays at the 5 from the first gift.
        Assert.Equal(5, GameValue.MusicNote);
    }

    [Fact]
    public void NoteIsAddedEvery900Seconds()
    {
        using var game = HomeWithFirstGift();
        // The note cooldown starts at 900 seconds, so one note is added: 5 becomes 6.
        var output = game.Run("wait 900", "screen");
        Assert.Contains("Music Note Text: 6", output);
        Assert.Contains("Note Up", output);
    }

    [Fact]
    public void PauseSchedulesTheNotificationAndResumeCancelsItAndCatchesUp()
    {
        using var game = HomeWithFirstGift();
        Assert.Contains("NotificationManager.SendCustom: in 900 s", game.Run("pause"));
        // Backdating simulates time away. A gift taken 400 seconds ago is past its 300-second
        // countdown.
        DataTime.SetLastTime(DateTime.Now - TimeSpan.FromSeconds(2000));
        DataTime.SetGiftLastTime(DateTime.Now - TimeSpan.FromSeconds(400));

        Assert.Contains("NotificationManager.CancelAll", game.Run("resume"));
        // 900 seconds stored and 2000 away: a note at 900 and at 1800, 700 left.
        Assert.Equal(7, GameValue.MusicNote);
        Assert.Equal(700, DataTime.GetMusicNote_Cooldown());
        Assert.Contains("Free Gift Text: FREE GIFT", game.Run("wait 0.1", "screen"));
    }

    [Fact]
    public void RestartAfterHoursAwayRecoversANoteForEach900Seconds()
    {
        using var game = HomeWithFirstGift();
        DataTime.SetMusicNote_Cooldown(600);
        DataTime.SetLastTime(DateTime.Now - TimeSpan.FromHours(2));
        game.Restart();

        // 600 stored, then 6600 seconds: 1 + 7 notes, 600 left.
        Assert.Equal(13, GameValue.MusicNote);
        // The range allows for the seconds that pass between backdating and the restart.
        Assert.InRange(DataTime.GetMusicNote_Cooldown(), 590, 600);
    }
}
