// Stand-in for the common popups every scene file holds: the confirm popup, the notification, the sync
// overlay and the "Disable Gestures" blocker.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class PopupsFile
{
    public static void Build(GameObject canvas)
    {
        var blocker = Make.Image("Disable Gestures", canvas, 1080, 1920);
        blocker.gameObject.tag = "Disable Gestures";
        blocker.enabled = false;

        var confirm = Make.Obj("Popup Confirm", canvas).AddComponent<PopupConfirm>();
        confirm.Background = Make.Image("Background", confirm.gameObject).gameObject;
        confirm.Frame = Make.Obj("Frame", confirm.gameObject);
        confirm.Frame.AddComponent<CanvasGroup>();
        confirm.titleTxt = Make.Add<TextMeshProUGUI>("Title", confirm.Frame);
        confirm.contentTxt = Make.Add<TextMeshProUGUI>("Content", confirm.Frame);
        confirm.okBtn = Make.Button("OK", confirm.Frame, null, null);
        confirm.okTxt = Make.Add<TextMeshProUGUI>("Text", confirm.okBtn.gameObject);
        confirm.yesBtn = Make.Button("Yes", confirm.Frame, null, null);
        confirm.yesTxt = Make.Add<TextMeshProUGUI>("Text", confirm.yesBtn.gameObject);
        confirm.noBtn = Make.Button("No", confirm.Frame, null, null);
        confirm.noTxt = Make.Add<TextMeshProUGUI>("Text", confirm.noBtn.gameObject);
        confirm.Background.SetActive(false);
        confirm.Frame.SetActive(false);

        var notification = Make.Obj("Notification", canvas).AddComponent<NotificationObject>();
        notification.notificationTxt = Make.Add<TextMeshProUGUI>("Notification Text", notification.gameObject);
        notification.notificationTxt.gameObject.SetActive(false);

        var loading = Make.Obj("Loading Overlay", canvas).AddComponent<LoadingController>();
        loading.Background = Make.Image("Background", loading.gameObject).gameObject;
        loading.Frame = Make.Obj("Frame", loading.gameObject);
        loading.Frame.AddComponent<CanvasGroup>();
        loading.contentTxt = Make.Add<TextMeshProUGUI>("Content", loading.Frame);
        loading.Background.SetActive(false);
        loading.Frame.SetActive(false);
    }
}
