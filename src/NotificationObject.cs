using EazyTools.SoundManager;
using TMPro;
using UnityEngine;

/// <summary>
/// A short message over the screen. The text object is shown for a few seconds and hidden again;
/// a new message replaces the one showing and starts the time again. This object itself stays
/// active so its coroutine can run.
/// </summary>
public class NotificationObject : SingletonMono<NotificationObject>
{
    private const float SHOW_SECONDS = 2.5f;

    [Header("UI")]
    public TextMeshProUGUI notificationTxt;

    private Coroutine _hideCoroutine = null;

    public void Show(string text)
    {
        notificationTxt.text = text;
        notificationTxt.gameObject.SetActive(true);

        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Notification);

        if (_hideCoroutine != null)
        {
            StopCoroutine(_hideCoroutine);
        }

        _hideCoroutine = StartCoroutine(MonoHelper.DoSomething(SHOW_SECONDS, () =>
        {
            notificationTxt.gameObject.SetActive(false);
            _hideCoroutine = null;
        }));
    }
}
