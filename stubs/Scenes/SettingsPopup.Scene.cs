// Stand-in for the settings popup's part of the "Home" scene file: the settings popup (sound, music and
// vibration, Facebook and Google sign-in, Log Out, Rate Us, Feedback, More Games) and the rate popup
// (hearts, feedback form, thanks).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class SettingsPopupFile
{
    public static void Build(GameObject canvas)
    {
        var settings = Make.Obj("Settings Popup", canvas).AddComponent<SettingController>();
        settings.sprSoundOn = Make.Sprite();
        settings.sprSoundOff = Make.Sprite();
        settings.sprMusicOn = Make.Sprite();
        settings.sprMusicOff = Make.Sprite();
        settings.sprVibrationOn = Make.Sprite();
        settings.sprVibrationOff = Make.Sprite();
        settings.Background = Make.Image("Background", settings.gameObject).gameObject;
        var frame = settings.Frame = Make.Obj("Frame", settings.gameObject);
        frame.AddComponent<CanvasGroup>();
        settings.soundImg = Make.Button("Sound", frame, settings, "OnSound", "Sound").GetComponent<Image>();
        settings.musicImg = Make.Button("Music", frame, settings, "OnMusic", "Music").GetComponent<Image>();
        settings.vibrationImg = Make.Button("Vibration", frame, settings, "OnVibration", "Vibration").GetComponent<Image>();
        settings.loginGo = Make.Obj("Login", frame);
        settings.facebookBtn = Make.Button("Facebook", settings.loginGo, settings, "OnLoginFacebook", "Facebook");
        settings.googleBtn = Make.Button("Google", settings.loginGo, settings, "OnLoginGoogle", "Google");
        settings.avatarGo = Make.Obj("Avatar", frame);
        settings.avatarImg = Make.Image("Avatar Image", settings.avatarGo);
        settings.avatarTxt = Make.Add<TextMeshProUGUI>("Avatar Text", settings.avatarGo);
        settings.logout = Make.Button("Log Out", frame, settings, "OnLogOut", "Log Out").gameObject;
        Make.Button("Rate Us", frame, settings, "OnRateUs", "Rate Us");
        Make.Button("Feedback", frame, settings, "OnFeedback", "Feedback");
        Make.Button("More Games", frame, settings, "OnMoreGames", "More Games");
        settings.closeBtn = Make.Button("Settings Close", frame, settings, "Disappear");
        settings.Background.SetActive(false);
        frame.SetActive(false);

        var rate = Make.Obj("Rate Popup", canvas).AddComponent<RateController>();
        var ui = rate.gameObject.AddComponent<RateUI>();
        ui.Sprites = new RateSpriteReference { HeartUnselected = Make.Sprite(), HeartSelected = Make.Sprite() };
        rate.Background = Make.Image("Background", rate.gameObject).gameObject;
        rate.Frame = Make.Obj("Frame", rate.gameObject);
        rate.Frame.AddComponent<CanvasGroup>();
        ui.titleTxt = Make.Text("Rate Title", rate.Frame);
        rate.ratingGo = Make.Obj("Rating", rate.Frame);
        ui.Star1Button = Make.Button("Heart 1", rate.ratingGo, ui, "OnRate1Star");
        ui.Star2Button = Make.Button("Heart 2", rate.ratingGo, ui, "OnRate2Star");
        ui.Star3Button = Make.Button("Heart 3", rate.ratingGo, ui, "OnRate3Star");
        ui.Star4Button = Make.Button("Heart 4", rate.ratingGo, ui, "OnRate4Star");
        ui.Star5Button = Make.Button("Heart 5", rate.ratingGo, ui, "OnRate5Star");
        Make.Button("Later", rate.ratingGo, rate, "Disappear", "Later");
        rate.feedbackGo = Make.Obj("Feedback Form", rate.Frame);
        ui.mailInput = Make.Add<InputField>("Mail Input", rate.feedbackGo);
        ui.contentInput = Make.Add<InputField>("Content Input", rate.feedbackGo);
        ui.SendButton = Make.Button("Send", rate.feedbackGo, ui, "OnSendFeedback", "Send");
        rate.thankYouGo = Make.Text("Thanks", rate.Frame, "Thanks for your support!").gameObject;
        ui.CloseButton = Make.Button("Rate Close", rate.Frame, ui, "OnClose", "Close");
        rate.Background.SetActive(false);
        rate.Frame.SetActive(false);
    }
}
