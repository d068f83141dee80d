using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small coroutine and tween helpers shared by the scenes and popups. The coroutines run on
/// whatever MonoBehaviour starts them, so they stop with that object.
/// </summary>
public static class MonoHelper
{
    private const float POPUP_CLOSE_DURATION = 0.2f;
    private const float POPUP_CLOSE_SCALE = 0.8f;

    /// <summary>
    /// Waits the given seconds of game time, then runs the action once.
    /// </summary>
    public static IEnumerator DoSomething(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Fades the background and the frame out while the frame shrinks, then hides both and runs the
    /// callback. The frame needs a CanvasGroup. Input on the frame is blocked while it closes.
    /// The looks are put back once hidden, so the next opening shows the popup whole again.
    /// A popup that derives from Popup is hidden through its own Disable.
    /// </summary>
    public static void AnimatePopupClose(MonoBehaviour popup, Image background, GameObject frame,
        CanvasGroup canvasGroup, Action callback)
    {
        Color backgroundColor = background.color;
        Vector3 frameScale = frame.transform.localScale;
        float frameAlpha = canvasGroup.alpha;

        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        LeanTween.scale(frame, frameScale * POPUP_CLOSE_SCALE, POPUP_CLOSE_DURATION);
        LeanTween.alphaCanvas(canvasGroup, 0f, POPUP_CLOSE_DURATION);
        LeanTween.alpha(background.rectTransform, 0f, POPUP_CLOSE_DURATION).setOnComplete(() =>
        {
            // The popup may have gone with its scene before the fade ended.
            if (popup == null)
            {
                return;
            }

            Popup basePopup = popup as Popup;
            if (basePopup != null)
            {
                basePopup.Disable();
            }
            else
            {
                background.gameObject.SetActive(false);
                frame.SetActive(false);
            }

            background.color = backgroundColor;
            frame.transform.localScale = frameScale;
            canvasGroup.alpha = frameAlpha;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Downloads an image and hands it over as a texture. On a failed download or bytes that are
    /// not an image the error is logged and the callback is not called.
    /// </summary>
    public static IEnumerator DownloadTexture(string url, Action<Texture2D> callback)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("DownloadTexture - " + url + ": " + www.error);
                yield break;
            }

            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(www.bytes))
            {
                Debug.LogError("DownloadTexture - " + url + ": not an image");
                yield break;
            }

            if (callback != null)
            {
                callback(texture);
            }
        }
    }
}
