/*
 * Wraps Google Sign-In for the game. Login configures sign-in, stores the caller's callbacks and
 * starts the sign-in. OnAuthenticationFinished sends a failure or cancellation to the error
 * callback; on success it keeps the finished task, records the email in the user profile and calls
 * the success callback. GetProfile and GetAvatar read the kept task, so they succeed only after a
 * successful Login.
 */
using Google;
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using DataManager;

public static class GoogleManager
{
    private const string WEB_CLIENT_ID = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com";

    private const int PictureWidth = 300;
    private const int PictureHeight = 300;

    private static Action _callbackLoginSuccess = null;
    private static Action _callbackLoginFail = null;

    private static Task<GoogleSignInUser> _task = null;

    private static GoogleSignInConfiguration configuration = null;

    public static void Init()
    {
        configuration = new GoogleSignInConfiguration
        {
            WebClientId = WEB_CLIENT_ID,
            RequestIdToken = true
        };
    }
    /// <summary>
    /// Each call replaces the stored callbacks, so a finished sign-in invokes the callbacks of the
    /// latest Login. The shared configuration is created on first use.
    /// </summary>
    public static void Login(Action successCallback, Action errorCallback = null)
    {
        if (configuration == null)
        {
            Init();
        }

        GoogleSignIn.Configuration = configuration;
        GoogleSignIn.Configuration.UseGameSignIn = false;
        GoogleSignIn.Configuration.RequestIdToken = true;

        _callbackLoginSuccess = successCallback;
        _callbackLoginFail = errorCallback;

        GoogleSignIn.DefaultInstance.SignIn().ContinueWith(OnAuthenticationFinished);
    }
    public static void Logout()
    {
        GoogleSignIn.DefaultInstance.SignOut();
    }

    /// <summary>
    /// A failure or cancellation is logged and calls the error callback if one was given. Success
    /// calls the success callback even when the account has no email; the profile is filled only
    /// when it has one.
    /// </summary>
    private static void OnAuthenticationFinished(Task<GoogleSignInUser> task)
    {
        if (task.IsFaulted)
        {
            using (System.Collections.Generic.IEnumerator<Exception> enumerator = task.Exception.InnerExceptions.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    // Only the first inner exception is reported.
                    GoogleSignIn.SignInException error = (GoogleSignIn.SignInException)enumerator.Current;
                    Debug.LogError("Got Error: " + error.Status + " " + error.Message);

                    if (_callbackLoginFail != null)
                    {
                        _callbackLoginFail();
                    }
                }
                else
                {
                    Debug.LogError("Got Unexpected Exception?!?" + task.Exception);

                    if (_callbackLoginFail != null)
                    {
                        _callbackLoginFail();
                    }
                }
            }
        }
        else if (task.IsCanceled)
        {
            Debug.LogError("Canceled");

            if (_callbackLoginFail != null)
            {
                _callbackLoginFail();
            }
        }
        else
        {
            Debug.Log("Welcome: " + task.Result.DisplayName + "!");

            // Kept for GetProfile and GetAvatar.
            _task = task;

            if (!string.IsNullOrEmpty(task.Result.Email))
            {
                UserLogin.Profile.IsValidToFakeLogin = true;
                UserLogin.Profile.SNS = LoginSNS.GOOGLE;
                UserLogin.Profile.Email = task.Result.Email;

                DataUser.SetMail(UserLogin.Profile.Email);
            }

            if (_callbackLoginSuccess != null)
            {
                _callbackLoginSuccess();
            }
        }
    }
    /// <summary>
    /// Copies id, display name and given name from the kept sign-in result; without a prior
    /// successful Login only the error callback runs.
    /// </summary>
    public static void GetProfile(Action successCallback = null, Action errorCallback = null)
    {
        if (_task != null)
        {
            UserLogin.Profile.UserID = _task.Result.UserId;
            UserLogin.Profile.Username = _task.Result.DisplayName;
            UserLogin.Profile.FirstName = _task.Result.GivenName;

            if (successCallback != null)
            {
                successCallback();
            }
        }
        else if (errorCallback != null)
        {
            errorCallback();
        }
    }
    /// <summary>
    /// Returns without calling either callback when an avatar is already set. The download runs as
    /// a coroutine on the GameManager instance, because a static class cannot start one. Example: a
    /// 400x500 picture is cut to the 300x300 region at the texture origin, while a 200x500 picture
    /// is used whole because one side is under 300.
    /// </summary>
    public static void GetAvatar(Action successCallback, Action errorCallback = null)
    {
        if (UserLogin.Profile.Avatar != null)
        {
            return;
        }

        if (_task != null && !string.IsNullOrEmpty(_task.Result.ImageUrl?.AbsoluteUri))
        {
            SingletonMono<GameManager>.Instance.StartCoroutine(MonoHelper.DownloadTexture(_task.Result.ImageUrl.AbsoluteUri, delegate (Texture2D res)
            {
                if (res.width >= PictureWidth && res.height >= PictureHeight)
                {
                    UserLogin.Profile.Avatar = Sprite.Create(res, new Rect(0, 0, PictureWidth, PictureHeight), Vector2.zero);
                }
                else
                {
                    UserLogin.Profile.Avatar = Sprite.Create(res, new Rect(0, 0, res.width, res.height), Vector2.zero);
                }

                // Writes the full downloaded texture, not the cropped sprite, to the avatar path
                // from FacebookManager.
                File.WriteAllBytes(FacebookManager.LocalPathAvatar(), res.EncodeToPNG());

                if (successCallback != null)
                {
                    successCallback();
                }
            }));
        }
        else if (errorCallback != null)
        {
            errorCallback();
        }
    }
}
