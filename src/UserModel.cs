/*
 * Declares the login profile and the serializable pieces of saved user data: per-song, per-map and
 * per-character records and the three settings flags. LoginProfile does not hold Username or SNS
 * in the struct. They are read and written through DataUser on every access, so copies of the
 * struct share them.
 */
using UnityEngine;
using System;
using DataManager;

public struct LoginProfile {
    public bool IsValidToFakeLogin;
    public string UserID;
    public string FirstName;
    public string Email;
    public Sprite Avatar;
    public string Username {
        get {
            return DataUser.GetUsername();
        }
        set {
            DataUser.SetUsername(value);
        }
    }
    public LoginSNS SNS {
        get {
            // Any stored value other than the two known names reads back as FACEBOOK.
            switch (DataUser.GetLoginSNS()) {
                case "FACEBOOK":
                    return LoginSNS.FACEBOOK;
                case "GOOGLE":
                    return LoginSNS.GOOGLE;
                default:
                    return LoginSNS.FACEBOOK;
            }
        }
        set {
            // Stores the enum member's name, which is the same string the getter matches.
            DataUser.SetLoginSNS(value.ToString());
        }
    }
}

[Serializable]
public class UserModelMusic {
    public int id;
    public bool is_unlocked;
    public bool is_favorite;
    public int star_archived;
    public int accuracy;
}

[Serializable]
public class UserModelMap {
    public int id;
    public bool is_unlocked;
}

[Serializable]
public class UserModelCharacter {
    public int id;
    public bool is_unlocked;
}

[Serializable]
public class UserModelSetting {
    public bool music;
    public bool sound;
    public bool vibration;
}
