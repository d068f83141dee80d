/*
 * Runs a settings popup with sound, music and vibration toggles stored in GameValue, Facebook and
 * Google login and logout, and links to rating, feedback and other apps. Start records the
 * instance used by the static Activate, Deactive, Resetting and RemoteSetupLogin, builds the UI
 * with Setup and makes one SyncManager call. The login UI has two states: the login group, or the
 * avatar group with logout. When the profile lacks a name or avatar, these are fetched from the
 * provider and come back through UpdateName and UpdateAvatar.
 */
using DG.Tweening;
using EazyTools.SoundManager;
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingController : Popup
{
    [Header("Texture Reference")]
    public Sprite sprSoundOn;
    public Sprite sprSoundOff;
    public Sprite sprMusicOn;
    public Sprite sprMusicOff;
    public Sprite sprVibrationOn;
    public Sprite sprVibrationOff;

    [Header("UI Effect")]
    public GameObject Frame;
    public GameObject Background;

    [Header("UI")]
    public GameObject loginGo;
    public GameObject avatarGo;
    public GameObject logout;
    public Image avatarImg;
    public TextMeshProUGUI avatarTxt;
    public Button closeBtn;
    public Image soundImg;
    public Image musicImg;
    public Image vibrationImg;
    public Button googleBtn;
    public Button facebookBtn;

    /// <summary>
    /// Holds the instance whose Start ran last. Every static entry point goes through it, so they
    /// fail with a null reference before any Start.
    /// </summary>
    static SettingController _instance;
    // The callback Deactive hands on to the close animation.
    Action _callbackDone;
    static bool open_app_first_session = true; //flag only true when enter app

    void Start()
    {
        _instance = this;

        Setup();

        // Being static, the flag outlives this object: only the first Start in a run takes the Get
        // branch, and every later Start of any instance takes Set.
        if (open_app_first_session)
        {
            open_app_first_session = false;
            SyncManager.Get();
        }
        else
        {
            SyncManager.Set();
        }
    }

    public void Setup()
    {
        //Texture
        if (!GameValue.SettingSoundAvailable)
        {
            // Only the off sprites are set here; when a setting is on, its image keeps whichever
            // sprite it already shows.
            soundImg.sprite = sprSoundOff;
        }

        if (!GameValue.SettingMusicAvailable)
        {
            musicImg.sprite = sprMusicOff;
        }

        if (!GameValue.SettingVibrationAvailable)
        {
            vibrationImg.sprite = sprVibrationOff;
        }

        // IsValidToFakeLogin decides which login state is shown. When it is set, a missing name or
        // avatar is requested from the provider named by Profile.SNS, and any other SNS value
        // leaves them unrequested.
        if (!UserLogin.Profile.IsValidToFakeLogin)
        {
            loginGo.gameObject.SetActive(true);
            avatarGo.SetActive(false);
            logout.SetActive(false);
        }
        else
        {
            loginGo.gameObject.SetActive(false);
            avatarGo.SetActive(true);
            logout.SetActive(true);
            if (string.IsNullOrEmpty(UserLogin.Profile.Username))
            {
                if (UserLogin.Profile.SNS == LoginSNS.FACEBOOK)
                {
                    FacebookManager.GetProfile(UpdateName);
                }
                else if (UserLogin.Profile.SNS == LoginSNS.GOOGLE)
                {
                    GoogleManager.GetProfile(UpdateName);
                }
            }
            else
            {
                UpdateName();
            }

            if (UserLogin.Profile.Avatar == null)
            {
                if (UserLogin.Profile.SNS == LoginSNS.FACEBOOK)
                {
                    FacebookManager.GetAvatar(UpdateAvatar);
                }
                else if (UserLogin.Profile.SNS == LoginSNS.GOOGLE)
                {
                    GoogleManager.GetAvatar(UpdateAvatar);
                }
            }
            else
            {
                UpdateAvatar();
            }
        }
    }

    /// <summary>
    /// Repeats the logged-in half of Setup on the recorded instance, for callers holding no
    /// reference to it.
    /// </summary>
    public static void RemoteSetupLogin()
    {
        _instance.loginGo.gameObject.SetActive(false);
        _instance.avatarGo.SetActive(true);
        _instance.logout.SetActive(true);
        if (string.IsNullOrEmpty(UserLogin.Profile.Username))
        {
            if (UserLogin.Profile.SNS == LoginSNS.FACEBOOK)
            {
                FacebookManager.GetProfile(_instance.UpdateName);
            }
            else if (UserLogin.Profile.SNS == LoginSNS.GOOGLE)
            {
                GoogleManager.GetProfile(_instance.UpdateName);
            }
        }
        else
        {
            _instance.UpdateName();
        }

        if (UserLogin.Profile.Avatar == null)
        {
            if (UserLogin.Profile.SNS == LoginSNS.FACEBOOK)
            {
                FacebookManager.GetAvatar(_instance.UpdateAvatar);
            }
            else if (UserLogin.Profile.SNS == LoginSNS.GOOGLE)
            {
                GoogleManager.GetAvatar(_instance.UpdateAvatar);
            }
        }
        else
        {
            _instance.UpdateAvatar();
        }
    }

    public static void Resetting()
    {
        // Re-reads GameValue and the profile through Setup, with the same rule that only off
        // sprites are applied.
        _instance.Setup();
    }

    public static void Activate()
    {
        Popup.IgnoreSoundOneTime = true;
        _instance.Appear();
    }

    public static void Deactive(Action callbackDone = null)
    {
        // The callback is stored for Disappear, which passes it to the close animation and then
        // clears it so it cannot run twice.
        _instance._callbackDone = callbackDone;
        _instance.Disappear();
    }

    #region POPUP ACCESS

    public override void Appear()
    {
        base.Appear();

        Background.SetActive(true);
        Frame.SetActive(true);
    }

    public override void Disappear()
    {
        base.Disappear();

        StopAllCoroutines();
        MonoHelper.AnimatePopupClose(this, Background.GetComponent<Image>(), Frame,
            Frame.GetComponent<CanvasGroup>(), _callbackDone);
        _callbackDone = null;
    }

    public void DisappearFadeBackground(float duration, Action callback = null)
    {
        Popup.IsShowed = false;
        // IsShowed is cleared at once. The background fades over duration, and only on completion
        // are both objects hidden and the callback run.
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
        // Hides both objects instantly, without the close animation or the base Disappear.
        Frame.SetActive(false);
        Background.SetActive(false);
    }

    public override void NextStep(object value)
    {

    }

    #endregion

    void UpdateAvatar()
    {
        // Outside the scene named Home nothing changes, so an avatar that arrives after leaving
        // that scene is not applied.
        if (SceneManager.GetActiveScene().name == "Home")
        {
            if (UserLogin.Profile.Avatar != null)
            {
                avatarImg.sprite = UserLogin.Profile.Avatar;
            }
        }
    }

    void UpdateName()
    {
        if (SceneManager.GetActiveScene().name == "Home")
        {
            if (!string.IsNullOrEmpty(UserLogin.Profile.Username))
            {
                // Names under 21 characters are shown whole. Longer ones are cut to 17 characters
                // plus three dots, so a 25-character name shows as 20 characters.
                if (UserLogin.Profile.Username.Length < 21)
                {
                    avatarTxt.text = $"Welcome back, {UserLogin.Profile.Username} !";
                }
                else
                {
                    avatarTxt.text = $"Welcome back, {UserLogin.Profile.Username.Substring(0, 17)}... !";
                }
            }
            else
            {
                // An empty name still gets a greeting, just without the name.
                avatarTxt.text = $"Welcome back !";
            }
        }
    }

    #region BUTTON CONTROL

    public void OnSound()
    {
        // The assignment inside the condition flips the setting and tests the new value. The click
        // sound plays only after sound is switched on, so turning it off is silent.
        if (GameValue.SettingSoundAvailable = !GameValue.SettingSoundAvailable)
        {
            soundImg.sprite = sprSoundOn;
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);
        }
        else
        {
            soundImg.sprite = sprSoundOff;
        }
    }

    public void OnMusic()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);
        // Unlike sound, the click plays before the toggle, whatever the new state.
        if (GameValue.SettingMusicAvailable = !GameValue.SettingMusicAvailable)
        {
            musicImg.sprite = sprMusicOn;
        }
        else
        {
            musicImg.sprite = sprMusicOff;
        }
    }

    public void OnVibration()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);
        if (GameValue.SettingVibrationAvailable = !GameValue.SettingVibrationAvailable)
        {
            vibrationImg.sprite = sprVibrationOn;
            // Turning vibration on vibrates the device once; turning it off does not.
            Handheld.Vibrate();
        }
        else
        {
            vibrationImg.sprite = sprVibrationOff;
        }
    }

    public void OnRateUs()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

        // The settings popup is hidden at once, without animation, before the rate popup opens.
        Disable();
        RateController.ActiveImmediately();
    }

    public void OnFeedback()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

        Disable();
        RateController.ActiveFeedback();
    }

    public void OnMoreGames()
    {
        OSHelper.OpenDeveloperApp();
    }

    public void OnLoginFacebook()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

        // On success the UI switches to the avatar group, the avatar and name are fetched from
        // Facebook, and SyncManager.Get is called with true. On failure only a notice is shown and
        // the login group stays.
        FacebookManager.Login(()
            =>
        {
            loginGo.gameObject.SetActive(false);
            SingletonMono<NotificationObject>.Instance.Show("Login success! <sprite=2>");
            avatarGo.SetActive(true);
            logout.SetActive(true);
            FacebookManager.GetAvatar(UpdateAvatar);
            FacebookManager.GetProfile(UpdateName);
            SyncManager.Get(true);
        },
        ()
            =>
        {
            SingletonMono<NotificationObject>.Instance.Show("Failed Login! <sprite=15>");
        });
    }

    public void OnLoginGoogle()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

        // Mirrors the Facebook login using GoogleManager.
        GoogleManager.Login(()
            =>
        {
            loginGo.gameObject.SetActive(false);
            SingletonMono<NotificationObject>.Instance.Show("Login success! <sprite=2>");
            avatarGo.SetActive(true);
            logout.SetActive(true);
            GoogleManager.GetAvatar(UpdateAvatar);
            GoogleManager.GetProfile(UpdateName);
            SyncManager.Get(true);
        },
        ()
            =>
        {
            SingletonMono<NotificationObject>.Instance.Show("Failed Login! <sprite=15>");
        });
    }

    public void OnLogOut()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

        PopupConfirm.ActivateYesNo("SIGN OUT", "<size=45>This will stop <b><color=#FF73F2>Auto-Sync</color></b> your save!</size>\n\n" +
            "<size=51>Are you sure you want to <b>Log Out ?</b></size>"
            , () =>
            {
                SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

                // The logout work runs in the callback given to PopupConfirm.Deactive, that is,
                // after the confirm popup is asked to close.
                PopupConfirm.Deactive(() =>
                {
                    loginGo.gameObject.SetActive(true);
                    avatarGo.SetActive(false);
                    logout.SetActive(false);

                    UserLogin.Profile.IsValidToFakeLogin = false;
                    UserLogin.Profile.Avatar = null;
                    UserLogin.Profile.Username = string.Empty;
                    UserLogin.Profile.Email = string.Empty;

                    // The avatar file at FacebookManager.LocalPathAvatar is deleted whichever
                    // provider was used.
                    if (File.Exists(FacebookManager.LocalPathAvatar()))
                    {
                        File.Delete(FacebookManager.LocalPathAvatar());
                    }

                    // Profile.SNS is not cleared with the other fields, so it still selects which
                    // provider to log out of. Facebook is logged out only when it reports a live
                    // session.
                    if (UserLogin.Profile.SNS == LoginSNS.FACEBOOK)
                    {
                        if (FacebookManager.IsLoggedIn())
                        {
                            FacebookManager.Logout();
                        }
                    }
                    else if (UserLogin.Profile.SNS == LoginSNS.GOOGLE)
                    {
                        GoogleManager.Logout();
                    }
                });
            });
    }

    #endregion
}
