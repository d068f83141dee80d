/*
 * Shows and hides a sharing popup through the static Activate and Deactive entry points. Both act
 * on the single instance recorded in Start, so neither may be called before that Start has run.
 * Appear scales the frame to the screen's aspect ratio. Disappear hands any callback stored by
 * Deactive to the close animation and then clears it. The button handlers hide the popup at once
 * with Disable, then open the recorder view or start a text share.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using EazyTools.SoundManager;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using DataManager;

public class PopupSharing : Popup
{
    [Header("UI Effect")]
    public GameObject Frame;
    public GameObject Background;

    [Header("UI")]
    static PopupSharing _instance;
    // The callback Deactive hands on to the close animation.
    Action _callbackDone;

    void Start()
    {
        _instance = this;
    }

    #region POPUP ACCESS
    public static void Activate()
    {
        Popup.IgnoreSoundOneTime = true;
        _instance.Appear();

        // The notification appears only while the share flag is unset. The flag is set first, so
        // every later Activate skips the notification.
        if (!DataTutorial.GetShare())
        {
            DataTutorial.SetShare(true);

            SingletonMono<NotificationObject>.Instance.Show("Let's <b><color=#FFE300>SHARE</color></b> your <b><color=#9CFF86>great moments</color></b> to <b><color=#62FFF5>your friends</color></b> <sprite=11>");
        }
    }

    public static void Deactive(Action callbackDone = null)
    {
        _instance._callbackDone = callbackDone;
        _instance.Disappear();
    }

    public override void Appear()
    {
        base.Appear();

        // Width over height: 1080 by 2340 gives about 0.46154 or less and a scale of 0.8007802,
        // 1080 by 2220 gives about 0.48649 and a scale of 0.8728505, and 1080 by 1920 gives 0.5625
        // and keeps scale 1.
        var deviceRatio = (float)Screen.width / Screen.height;

        float scale = 1;
        if (deviceRatio <= 0.46154f)
        {
            scale = 0.8007802f;
        }
        else if (deviceRatio <= 0.48649f)
        {
            scale = 0.8728505f;
        }

        Frame.transform.localScale = Vector3.one * scale;

        Background.SetActive(true);
        Frame.SetActive(true);
    }

    public override void Disappear()
    {
        base.Disappear();

        StopAllCoroutines();
        MonoHelper.AnimatePopupClose(this, Background.GetComponent<Image>(), Frame,
            Frame.GetComponent<CanvasGroup>(), _callbackDone);
        // Cleared once passed on, so a later Disappear that did not come through Deactive runs no
        // stale callback.
        _callbackDone = null;
    }

    public void DisappearFadeBackground(float duration, Action callback = null)
    {
        // IsShowed drops at once, while the frame stays visible until the background fade of the
        // given duration completes.
        Popup.IsShowed = false;
        LeanTween.alpha(Background.GetComponent<RectTransform>(), 0f, duration)
             .setOnComplete(()
            =>
        {
            Background.SetActive(false);
            Frame.SetActive(false);
            callback?.Invoke();
        });
    }

    public override void Disable()
    {
        Frame.SetActive(false);
        Background.SetActive(false);
    }

    public override void NextStep(object value)
    {

    }
    #endregion

    public void OnClose()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Popup_Exit);

        Disable();
    }

    public void OnShareVideo()
    {
        // Hidden instantly, without the close animation, before the recorder view opens.
        Disable();

        SingletonMono<VideoRecorder>.Instance.ViewRecord();
    }

    public void OnShareScore()
    {
        Disable();

        new NativeShare().SetSubject("Dancing Balls").SetText("Are you better than me at this game? Download now: \n" +
                "Android: " + Constants.LinkWeb_Android + "\niOS: " + Constants.LinkWeb_iOS).Share();
    }

    IEnumerator TakeScreenshot(Action callbackFinish = null)
    {
        var imageName = "screenshot.png";
        // The capture gets five frames and then two more seconds before the share is built.
        ScreenCapture.CaptureScreenshot(imageName);
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }

        SingletonMono<NotificationObject>.Instance.Show("Processing... please wait");
        yield return new WaitForSeconds(2);

        var path = Application.persistentDataPath + "/" + imageName;

        new NativeShare().SetSubject("Dancing Balls").SetText("Are you better than me at this game? Download now: \n" +
                "Android: " + Constants.LinkWeb_Android + "\niOS: " + Constants.LinkStore_iOS).Share();

        callbackFinish?.Invoke();
    }
}
