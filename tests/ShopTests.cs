/*
 * Tests the character and map shops: each test starts a game, waits for Home, sets the coin count
 * and optional saved data, then loads the shop scene directly. It clicks through the scene and
 * checks the screen text, static values and the gesture blocker. Open runs the setup before the
 * scene loads, so the scene starts from the prepared data. GesturesDisabled reads the Image on the
 * object tagged "Disable Gestures". The unlock tests expect that image on during the unlock effect
 * and off once it ends.
 */
using System;
using DataManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Order matters: coin and setup are applied once Home is up and before the shop loads, then
    /// 0.1 s lets the shop scene start.
    /// </summary>
    static TestGame Open(string scene, int coin, Action setup = null)
    {
        var game = new TestGame();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        GameValue.Coin = coin;
        setup?.Invoke();
        Runtime.Run(() => SceneManager.LoadScene(scene));
        game.Run("wait 0.1");
        return game;
    }

    /// <summary>
    /// Throws if no object carries the tag, because FindWithTag then returns null.
    /// </summary>
    static bool GesturesDisabled => GameObject.FindWithTag("Disable Gestures").GetComponent<Image>().enabled;

    [Fact]
    public void UnlockingACharacterTakesTheCoinsPlaysTheEffectAndSelectsIt()
    {
        using var game = Open("Shop Character", 1000);
        // Choosing character 3 shows its 600 price on the unlock button when coins suffice.
        Assert.Contains("Text: 600", game.Run("click Character 3", "screen"));

        // Right after unlocking, gestures are blocked, a -600 text floats up, and the character is
        // unlocked and selected.
        game.Run("click Unlock");
        Assert.True(GesturesDisabled);
        Assert.Contains("Text: -600", game.Screen());
        Assert.True(DataCharacter.isUnlocked(3));
        Assert.Equal(3, GameValue.CharacterSelected);

        // After 1.5 s the effect is over: the price is gone and coins read 1000 - 600 = 400.
        game.Run("wait 1.5");
        Assert.False(GesturesDisabled);
        var screen = game.Screen();
        Assert.DoesNotContain("Price: 600", screen);
        Assert.Contains("Coin Text: 400", screen);
        game.Run("click Back", "wait 0.1");
        Assert.Equal("Home", game.Scene);
        GameValue.MusicNote = 1;
        game.Run("click Play", "wait 0.5");
        Assert.Equal("Play", game.Scene);
        // The Play scene picks up the character just selected in the shop.
        Assert.Equal(3, PlayCompleteBar.CharacterID);

        // The unlock survives a restart on the same data folder.
        game.Restart();
        Assert.True(game.WaitFor(() => game.Scene == "Home"));
        Assert.True(DataCharacter.isUnlocked(3));
    }

    [Fact]
    public void ACharacterTooDearShowsItsPriceAndSpendsNothing()
    {
        using var game = Open("Shop Character", 100);
        var screen = game.Run("click Character 3", "screen");
        // With 100 coins, the not-enough message carries the 600 price, and the button's price
        // text is not shown.
        Assert.Contains("Not Enough Coin: You Have not enough <color=#f7e49d>600</color>", screen);
        Assert.DoesNotContain("Text: 600", screen);

        // Calling OnUnlock directly skips the button, yet it still spends nothing, unlocks nothing
        // and leaves the selection at -1.
        Runtime.Run(() => SingletonMono<ShopCharacterScene>.Instance.OnUnlock());
        Assert.Equal(100, GameValue.Coin);
        Assert.False(DataCharacter.isUnlocked(3));
        Assert.Equal(-1, GameValue.CharacterSelected);
    }

    [Fact]
    public void TheRandomCellSavesMinusOne()
    {
        using var game = Open("Shop Character", 0, () =>
        {
            DataCharacter.SetUnlock(5, true);
            GameValue.CharacterSelected = 5;
        });
        // The preview shows the character saved as selected in setup.
        Assert.Equal(5, GameObject.Find("Character Preview").GetComponentInChildren<Character>().ID);

        // Random stores -1 and swaps the character preview for the random one.
        game.Run("click Random");
        Assert.Equal(-1, GameValue.CharacterSelected);
        Assert.Null(GameObject.Find("Character Preview"));
        Assert.NotNull(GameObject.Find("Random Preview"));
    }

    [Fact]
    public void TheMapPreviewRunsTheSongPath()
    {
        using var game = Open("Shop Map", 0);
        var moveObject = GameObject.Find("Move Object").transform;
        game.Run("wait 2");
        // Within 2 s the mover has travelled below y = -500 along the path.
        Assert.True(moveObject.localPosition.y < -500);
        var circles = GameObject.Find("Circle Node").transform;
        Assert.True(circles.childCount > 0);
        // The large first and last circles take the start sprite, the others the circle sprite.
        var scene = SingletonMono<ShopMapScene>.Instance;
        // Inactive circles are skipped; a scale x above 1 marks a large circle.
        for (int i = 0; i < circles.childCount; i++)
        {
            var circle = circles.GetChild(i);
            if (circle.gameObject.activeSelf)
                Assert.Equal(circle.localScale.x > 1 ? scene.sprMapStart[0] : scene.sprMapCircle[0], circle.GetComponent<Image>().sprite);
        }

        // Past the last beat, into the last leg.
        game.Run("wait 20");
        // No ShopMapScene frame in the output means no exception was logged.
        Assert.DoesNotContain("at ShopMapScene", game.Output);

        // A beat file with Windows line endings and a final line break builds the same path.
        string beats = System.IO.Path.Combine(game.DataDir, "Beat", "00_DanceNightAway.txt");
        // Rewrites the beat file with CRLF endings plus a trailing CRLF.
        System.IO.File.WriteAllText(beats, System.IO.File.ReadAllText(beats).Replace("\n", "\r\n") + "\r\n");
        // Reloading rebuilds the path from the rewritten file.
        Runtime.Run(() => SceneManager.LoadScene("Shop Map"));
        game.Run("wait 2");
        Assert.True(GameObject.Find("Circle Node").transform.childCount > 0);
        Assert.DoesNotContain("at ShopMapScene", game.Output);
    }

    [Fact]
    public void NextShowsTheThemePriceAndUnlockTakesTheCoinsAndSelectsIt()
    {
        using var game = Open("Shop Map", 1000);
        // Next moves to theme 1, which costs 500.
        var screen = game.Run("click Next", "screen");
        Assert.Contains("Price: 500", screen);
        Assert.Contains("Text: Unlock This", screen);

        game.Run("click Unlock");
        // 1000 - 500 leaves 500, and theme 1 becomes unlocked and selected.
        Assert.Equal(500, GameValue.Coin);
        Assert.True(DataBackground.isMapUnlock(1));
        Assert.Equal(1, DataBackground.getMapSelected());
        Assert.Contains("Text: Selected", game.Screen());
        Assert.True(GesturesDisabled);
        game.Run("wait 1.1");
        Assert.False(GesturesDisabled);
    }

    [Fact]
    public void UnlockWithoutEnoughCoinsShowsOutOfCoin()
    {
        using var game = Open("Shop Map", 100);
        // 100 is below the 500 price, so OUT OF COIN shows, coins stay 100 and theme 0 stays
        // selected.
        Assert.Contains("Title: OUT OF COIN", game.Run("click Next", "click Unlock", "screen"));
        Assert.Equal(100, GameValue.Coin);
        Assert.False(DataBackground.isMapUnlock(1));
        Assert.Equal(0, DataBackground.getMapSelected());
    }

    [Fact]
    public void SelectOnAnUnlockedThemeSelectsIt()
    {
        using var game = Open("Shop Map", 0, () => DataBackground.setMapUnlock(2, true));
        // Index runs 0, 1, 2, 3, then back to 2, the theme unlocked in setup, so the button reads
        // Select rather than Selected.
        var screen = game.Run("click Next", "click Next", "click Next", "click Previous", "screen");
        Assert.Contains("Text: Select", screen);
        Assert.DoesNotContain("Selected", screen);

        game.Run("click Unlock");
        Assert.Equal(2, DataBackground.getMapSelected());
        Assert.Contains("Text: Selected", game.Screen());
        game.Run("click Home", "wait 1.5");
        Assert.Equal("Home", game.Scene);
        var row = UnityEngine.Object.FindObjectOfType<HomeSongSelected>();
        // Back on Home, the song row's top line takes theme 2's UI colour.
        Assert.Equal(SingletonMono<Background>.Instance.getColorUI(2), row.topLine.color);
    }
}
