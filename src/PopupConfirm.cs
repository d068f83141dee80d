using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The confirm popup: a title, a text and either an OK button or Yes and No buttons. A button given
/// a callback only runs it, and the caller closes the popup with Deactive when it is done (after a
/// rewarded video, for example). A button given null closes the popup.
/// </summary>
public class PopupConfirm : SingletonMono<PopupConfirm>
{
    private const string DEFAULT_OK = "OK";
    private const string DEFAULT_YES = "YES";
    private const string DEFAULT_NO = "NO";

    [Header("UI Effect")]
    public GameObject Frame;
    public GameObject Background;

    [Header("UI")]
    public TextMeshProUGUI titleTxt;
    public TextMeshProUGUI contentTxt;
    public Button okBtn;
    public Button yesBtn;
    public Button noBtn;
    public TextMeshProUGUI okTxt;
    public TextMeshProUGUI yesTxt;
    public TextMeshProUGUI noTxt;

    #region POPUP ACCESS
    /// <summary>
    /// An empty label keeps "OK".
    /// </summary>
    public static void ActiveOK(string title, string content, Action callbackOK, string textOK = DEFAULT_OK)
    {
        PopupConfirm popup = Instance;

        popup.okBtn.gameObject.SetActive(true);
        popup.yesBtn.gameObject.SetActive(false);
        popup.noBtn.gameObject.SetActive(false);

        popup.okTxt.text = string.IsNullOrEmpty(textOK) ? DEFAULT_OK : textOK;
        popup.SetButton(popup.okBtn, callbackOK);

        popup.Appear(title, content);
    }

    /// <summary>
    /// Empty labels keep "YES" and "NO".
    /// </summary>
    public static void ActivateYesNo(string title, string content, Action callbackYes, Action callbackNo = null,
        string textYes = DEFAULT_YES, string textNo = DEFAULT_NO)
    {
        PopupConfirm popup = Instance;

        popup.okBtn.gameObject.SetActive(false);
        popup.yesBtn.gameObject.SetActive(true);
        popup.noBtn.gameObject.SetActive(true);

        popup.yesTxt.text = string.IsNullOrEmpty(textYes) ? DEFAULT_YES : textYes;
        popup.noTxt.text = string.IsNullOrEmpty(textNo) ? DEFAULT_NO : textNo;
        popup.SetButton(popup.yesBtn, callbackYes);
        popup.SetButton(popup.noBtn, callbackNo);

        popup.Appear(title, content);
    }

    /// <summary>
    /// Closes with the popup animation, then runs the callback. When the popup is already closed
    /// the callback runs at once.
    /// </summary>
    public static void Deactive(Action callbackDone)
    {
        PopupConfirm popup = Instance;

        if (!popup.Frame.activeSelf)
        {
            if (callbackDone != null)
            {
                callbackDone();
            }
            return;
        }

        Popup.PlayPopupSound(SingletonMono<Sounds>.Instance.Popup_Exit);
        MonoHelper.AnimatePopupClose(popup, popup.Background.GetComponent<Image>(), popup.Frame,
            popup.Frame.GetComponent<CanvasGroup>(), callbackDone);
    }
    #endregion

    private void Appear(string title, string content)
    {
        titleTxt.text = title;
        contentTxt.text = content;

        Popup.PlayPopupSound(SingletonMono<Sounds>.Instance.Popup_Open);

        Background.SetActive(true);
        Frame.SetActive(true);
    }

    private void SetButton(Button button, Action callback)
    {
        // Listeners from the previous opening are dropped, so each press runs only this one.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (callback != null)
            {
                callback();
            }
            else
            {
                Deactive(null);
            }
        });
    }
}
