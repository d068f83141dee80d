using UnityEngine;
using UnityEngine.SceneManagement;
using DataManager;

/// <summary>
/// The popup of a lost run: go on from the last star reached after a rewarded video, play the song
/// again, or go Home.
/// </summary>
public class ContinueController : MonoBehaviour
{
    [Header("UI")]
    public GameObject Frame;
    public GameObject continueBtn;

    /// <summary>
    /// Continuing needs a star reached.
    /// </summary>
    public void Activate(bool canContinue)
    {
        Frame.SetActive(true);
        continueBtn.SetActive(canContinue);
    }

    public void OnContinue()
    {
        if (!SingletonMono<AdManager>.Instance.IsRewardedVideoAvailable())
        {
            PopupConfirm.ActiveOK("Not this time :(", "Sorry ... <color=#FFB64F>No videos available</color> at this time, please try later <sprite=15>", null, string.Empty);
            return;
        }
        SingletonMono<AdManager>.Instance.callbackRewarded.AdRewardedSuccess = () =>
        {
            Frame.SetActive(false);
            SingletonMono<PlayScene>.Instance.Continue();
        };
        SingletonMono<AdManager>.Instance.ShowRewardedVideo();
    }

    /// <summary>
    /// A replay costs one music note, as a play from Home does; without one, or after the one
    /// trial of a song still locked, the player goes Home.
    /// </summary>
    public void OnReplay()
    {
        if (GameValue.MusicNote < 1 || !DataMusic.isUnlocked(GameValue.CurrentMusicID))
        {
            OnHome();
            return;
        }
        GameValue.MusicNote = GameValue.MusicNote - 1;
        SceneManager.LoadScene("Play");
    }

    public void OnHome()
    {
        SingletonMono<PlayScene>.Instance.OnHome();
    }

    /// <summary>
    /// Unlocks the next song once this one has two stars (Home's "Need 2 stars of the previous
    /// song").
    /// </summary>
    public static void CheckUnlockNextSong()
    {
        int next = GameValue.CurrentMusicID + 1;
        if (DataMusic.GetStarAchieved(GameValue.CurrentMusicID) >= 2 && next < MusicModel.List.Count && !DataMusic.isUnlocked(next))
        {
            DataMusic.SetUnlock(next, true);
        }
    }
}
