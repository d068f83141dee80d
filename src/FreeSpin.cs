using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using DataManager;

/// <summary>
/// The free spin on Home: shows its countdown and, when ready, rolls a reward on a tap by the
/// SpinRollRatio weights of Constants (a miss, music notes, 50, 100 or 500 coins, a character) and
/// grants it. The countdown then starts again.
/// </summary>
public class FreeSpin : SingletonMono<FreeSpin>
{
    public const int SpinNote = 5;

    public static bool isReady = false;
    /// <summary>
    /// Whether the player was told the spin is ready; GameManager clears it when the spin becomes
    /// ready.
    /// </summary>
    public static bool isAnnouncedFreeSpin = false;

    [Header("UI")]
    public Text statusTxt;

    void Start()
    {
        SetupCallback();
        ShowStatus();
    }

    public void SetupCallback()
    {
        SingletonMono<GameManager>.Instance.FreeSpin_CallbackUpdate = (seconds) => statusTxt.text = System.TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss");
        SingletonMono<GameManager>.Instance.FreeSpin_CallbackDone = ShowStatus;
    }

    private void ShowStatus()
    {
        statusTxt.text = isReady ? "FREE SPIN" : System.TimeSpan.FromSeconds(SingletonMono<GameManager>.Instance.FreeSpin_GetCooldown()).ToString(@"mm\:ss");

        if (isReady && !isAnnouncedFreeSpin)
        {
            isAnnouncedFreeSpin = true;
            DataTime.SetSpin_IsAnnounced(true);
            SingletonMono<NotificationObject>.Instance.Show("Your FREE SPIN is ready!");
        }
    }

    public void OnSpin()
    {
        if (!isReady)
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Locked_Clicked);
            return;
        }

        isReady = false;
        StartCoroutine(Roll());
    }

    /// <summary>
    /// Example: weights 70, 50, 70, 70, 50, 40 give 500 coins 50 times in 350.
    /// </summary>
    private IEnumerator Roll()
    {
        int[] ratios = { Constants.SpinRollRatio_Miss, Constants.SpinRollRatio_MusicNote, Constants.SpinRollRatio_Coin_50, Constants.SpinRollRatio_Coin_100, Constants.SpinRollRatio_Coin_500, Constants.SpinRollRatio_Character };
        int roll = Random.Range(0, ratios.Sum());
        int index = 0;
        while (roll >= ratios[index])
        {
            roll -= ratios[index++];
        }

        for (int i = 0; i < 10; i++)
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Spin_Roll_Repeat);
            yield return new WaitForSeconds(0.1f);
        }
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Spin_Roll_End);

        List<int> locked = Enumerable.Range(0, Constants.CharacterTotal).Where(id => !DataCharacter.isUnlocked(id)).ToList();

        if (index == 1)
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Spin_Note);
            GameValue.MusicNote += SpinNote;
            SingletonMono<NotificationObject>.Instance.Show($"You got {SpinNote} music notes!");
        }
        else if (index >= 2 && index <= 4)
        {
            int coin = index == 2 ? 50 : index == 3 ? 100 : 500;
            GameValue.Coin += coin;
            SingletonMono<NotificationObject>.Instance.Show($"You got {coin} coins!");
        }
        else if (index == 5 && locked.Count > 0)
        {
            // A character only when one is still locked; otherwise the roll is a miss.
            int id = locked[Random.Range(0, locked.Count)];
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Spin_Character);
            DataCharacter.SetUnlock(id, true);
            SingletonMono<NotificationObject>.Instance.Show($"You got character {id + 1}!");
        }
        else
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Spin_Fail);
            SingletonMono<NotificationObject>.Instance.Show("No luck this time!");
        }

        SingletonMono<GameManager>.Instance.FreeSpin_UpdateInstant(0);
        ShowStatus();
    }
}
