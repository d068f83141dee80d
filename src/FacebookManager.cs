using System;
using UnityEngine;

public static class FacebookManager
{
    private const string AVATAR_FILE_NAME = "avatar.png";

    public static void Init()
    {
    }

    public static void Login(Action successCallback, Action errorCallback = null)
    {
        if (errorCallback != null)
        {
            errorCallback();
        }
    }

    public static void Logout()
    {
    }

    public static bool IsLoggedIn()
    {
        return false;
    }

    public static void GetProfile(Action successCallback = null, Action errorCallback = null)
    {
        if (errorCallback != null)
        {
            errorCallback();
        }
    }

    public static void GetAvatar(Action successCallback, Action errorCallback = null)
    {
        if (errorCallback != null)
        {
            errorCallback();
        }
    }

    /// <summary>
    /// Where the signed-in player's avatar is kept, whichever provider it came from.
    /// </summary>
    public static string LocalPathAvatar()
    {
        return Application.persistentDataPath + "/" + AVATAR_FILE_NAME;
    }
}
