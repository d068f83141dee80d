using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using DataManager;

/// <summary>
/// The free gift on Home: shows its countdown and, when ready, gives music notes on a tap. The first
/// gift is ready for a new player, and taking it starts the three countdowns in GameManager.
/// </summary>
public class FreeGift : SingletonMono<FreeGift>
{
    public const int GiftNote = 5;

    public static bool isReady = false;

    [Header("UI")]
    public Text statusTxt;

    void Start()
    {
        SetupDelegate();
        ShowStatus();
    }

    public void SetupDelegate()
    {
        SingletonMono<GameManager>.Instance.FreeGift_CallbackUpdate = (seconds) => statusTxt.text = System.TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss");
        SingletonMono<GameManager>.Instance.FreeGift_CallbackDone = ShowStatus;
    }

    private void ShowStatus()
    {
        statusTxt.text = isReady || !DataTutorial.GetFirstGift() ? "FREE GIFT" : System.TimeSpan.FromSeconds(SingletonMono<GameManager>.Instance.FreeGift_GetCooldown()).ToString(@"mm\:ss");
    }

    public void OnTake()
    {
        if (!isReady && DataTutorial.GetFirstGift())
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Locked_Clicked);
            return;
        }

        isReady = false;
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Spin_Open_Chest);
        GameValue.MusicNote += GiftNote;

        if (!DataTutorial.GetFirstGift())
        {
            DataTutorial.SetFirstGift(true);
            DataTime.SetGift_FirstTime(true);
            DataTime.SetSpin_FirstTime(true);

            // Before the first gift GameManager started nothing: the note countdown starts from a
            // full 900 seconds and the spin from its full countdown.
            SingletonMono<GameManager>.Instance.MusicNote_StopCoroutine();
            SingletonMono<GameManager>.Instance.MusicNote_UpdateInstant();
            SingletonMono<GameManager>.Instance.FreeSpin_UpdateInstant(0);
        }

        SingletonMono<GameManager>.Instance.FreeGift_UpdateInstant(GiftNote);
        ShowStatus();
    }
}
