using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The overlay shown while the save is synced. It follows Popup.IgnoreSoundOneTime like the popups.
/// </summary>
public class LoadingController : SingletonMono<LoadingController>
{
    private const string SYNC_TEXT = "Syncing your data...";

    [Header("UI Effect")]
    public GameObject Frame;
    public GameObject Background;

    [Header("UI")]
    public TextMeshProUGUI contentTxt;

    #region POPUP ACCESS
    public static void ActiveSync()
    {
        LoadingController loading = Instance;

        loading.contentTxt.text = SYNC_TEXT;

        Popup.PlayPopupSound(SingletonMono<Sounds>.Instance.Popup_Open);

        loading.Background.SetActive(true);
        loading.Frame.SetActive(true);
    }

    /// <summary>
    /// Closes with the popup animation, then runs the callback. When the overlay is already closed
    /// the callback runs at once.
    /// </summary>
    public static void Deactive(Action callbackDone)
    {
        LoadingController loading = Instance;

        if (!loading.Frame.activeSelf)
        {
            if (callbackDone != null)
            {
                callbackDone();
            }
            return;
        }

        Popup.PlayPopupSound(SingletonMono<Sounds>.Instance.Popup_Exit);
        MonoHelper.AnimatePopupClose(loading, loading.Background.GetComponent<Image>(), loading.Frame,
            loading.Frame.GetComponent<CanvasGroup>(), callbackDone);
    }
    #endregion
}
