/*
 * Signs the player in through the Facebook SDK and fills the shared UserLogin.Profile with id,
 * names, email and avatar. Init restores an earlier sign-in from the stored username and the
 * cached avatar file, then starts the SDK that the other calls use. Login asks for read
 * permissions and then chains into GetProfile. GetAvatar downloads the picture through a coroutine
 * on GameManager and saves it as a PNG at LocalPathAvatar, which Init reads back on the next
 * start. Failures are logged and passed to the optional error callback.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DataManager;

public static class FacebookManager
{
    private const string AVATAR_FILE_NAME = "avatar.png";
    private const string PROFILE_QUERY = "/me?fields=id,name,first_name,email";
    private const string AVATAR_QUERY = "/me/picture?redirect=false&width=300&height=300";

    private static readonly List<string> PERMISSIONS = new List<string> { "public_profile", "email" };

    /// <summary>
    /// Starts the SDK. A player who signed in before (a stored username, which log-out clears)
    /// counts as signed in again, with the avatar kept at LocalPathAvatar.
    /// </summary>
    public static void Init()
    {
        // The email comes from stored data, since GetProfile has not run yet in this session.
        UserLogin.Profile.Email = DataUser.GetMail();
        // A null or empty username leaves the player signed out, and the cached avatar is then not
        // read.
        UserLogin.Profile.IsValidToFakeLogin = !string.IsNullOrEmpty(UserLogin.Profile.Username);
        UserLogin.Profile.Avatar = null;

        if (UserLogin.Profile.IsValidToFakeLogin && File.Exists(LocalPathAvatar()))
        {
            // LoadImage resizes the texture to the file's real size, so the 2 by 2 size is only a
            // placeholder.
            Texture2D texture = new Texture2D(2, 2);
            // A file that is not a valid image leaves Avatar null, so GetAvatar will download the
            // picture again.
            if (texture.LoadImage(File.ReadAllBytes(LocalPathAvatar())))
            {
                UserLogin.Profile.Avatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            }
        }

        FB.Init();
    }

    /// <summary>
    /// Signs in, then reads the profile. As with Google, the login fields and the stored mail are
    /// set only when the account has an email, and the success callback runs either way.
    /// </summary>
    public static void Login(Action successCallback, Action errorCallback = null)
    {
        FB.LogInWithReadPermissions(PERMISSIONS, result =>
        {
            // A cancel and a failure take the same path; the log only marks which one it was.
            if (!FB.IsLoggedIn)
            {
                Debug.LogError("FacebookManager - Login: " + (result.Cancelled ? "Canceled " : "") + result.Error);
                if (errorCallback != null)
                {
                    errorCallback();
                }
                return;
            }

            GetProfile(() =>
            {
                if (!string.IsNullOrEmpty(UserLogin.Profile.Email))
                {
                    UserLogin.Profile.IsValidToFakeLogin = true;
                    UserLogin.Profile.SNS = LoginSNS.FACEBOOK;

                    DataUser.SetMail(UserLogin.Profile.Email);
                }

                if (successCallback != null)
                {
                    successCallback();
                }
            }, errorCallback);
        });
    }

    public static void Logout()
    {
        FB.LogOut();
    }

    public static bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public static void GetProfile(Action successCallback = null, Action errorCallback = null)
    {
        FB.API(PROFILE_QUERY, HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("FacebookManager - GetProfile: " + result.Error);
                if (errorCallback != null)
                {
                    errorCallback();
                }
                return;
            }

            // Field returns null for a missing key, so a profile read without email permission
            // sets Email to null, and Login then skips the Facebook sign-in fields.
            UserLogin.Profile.UserID = Field(result.ResultDictionary, "id");
            UserLogin.Profile.Username = Field(result.ResultDictionary, "name");
            UserLogin.Profile.FirstName = Field(result.ResultDictionary, "first_name");
            UserLogin.Profile.Email = Field(result.ResultDictionary, "email");

            if (successCallback != null)
            {
                successCallback();
            }
        });
    }

    /// <summary>
    /// Like GoogleManager.GetAvatar: nothing when an avatar is loaded, otherwise the 300 by 300
    /// picture is downloaded and written to LocalPathAvatar.
    /// </summary>
    public static void GetAvatar(Action successCallback, Action errorCallback = null)
    {
        // Neither callback runs here, so a caller waiting on success gets no call when an avatar
        // is already loaded.
        if (UserLogin.Profile.Avatar != null)
        {
            return;
        }

        FB.API(AVATAR_QUERY, HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("FacebookManager - GetAvatar: " + result.Error);
                if (errorCallback != null)
                {
                    errorCallback();
                }
                return;
            }

            // With redirect=false the API answers with JSON holding data.url instead of the image
            // bytes.
            string url = Field((IDictionary<string, object>)result.ResultDictionary["data"], "url");
            // The coroutine runs on GameManager, so it lives across scenes; a failed download
            // calls neither callback.
            SingletonMono<GameManager>.Instance.StartCoroutine(MonoHelper.DownloadTexture(url, delegate (Texture2D res)
            {
                UserLogin.Profile.Avatar = Sprite.Create(res, new Rect(0, 0, res.width, res.height), Vector2.zero);
                // Overwrites any earlier avatar file, whichever provider wrote it.
                File.WriteAllBytes(LocalPathAvatar(), res.EncodeToPNG());

                if (successCallback != null)
                {
                    successCallback();
                }
            }));
        });
    }

    /// <summary>
    /// Where the signed-in player's avatar is kept, whichever provider it came from.
    /// </summary>
    public static string LocalPathAvatar()
    {
        return Application.persistentDataPath + "/" + AVATAR_FILE_NAME;
    }

    private static string Field(IDictionary<string, object> dictionary, string key)
    {
        object value;
        // Returns null both for a missing key and for a value that is not a string.
        return dictionary.TryGetValue(key, out value) ? value as string : null;
    }
}
