/*
 * Declares the shared value types and enums for notes, jumps, downloads, pooled objects, rating,
 * shop, spin rewards and login; the only state it holds is the static login profile in UserLogin.
 */
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Serializable so Unity can store this From and To range and show it in inspector fields.
/// </summary>
[System.Serializable]
public struct AngleValue {
    public float From;
    public float To;
}

public struct NodeData {
    public PoolElement GO;
    public Vector3 Position;
    public float CharacterRotation;
    public NodeType NodeType;
    public int ID;
}

public struct JumpData {
    public int Index;
    public NodeType Type;
}

public struct DownloadData {
    public DataType Type;
    public string URL;
    public long Size;
    public string LocalPath;
}

[System.Serializable]
public struct RateSpriteReference
{
    public Sprite HeartUnselected;
    public Sprite HeartSelected;
}
public static class UserLogin {
    /// <summary>
    /// Static and process-wide, so every reader sees whichever profile was last assigned.
    /// </summary>
    public static LoginProfile Profile;
}
/// <summary>
/// An unassigned PlayStatus defaults to LOAD_ASSETS, the zero value.
/// </summary>
public enum PlayStatus {
    LOAD_ASSETS,
    TAP_TO_START,
    TUTORIAL,
    PLAY,
    GAME_OVER,
    PAUSE,
}

public enum NodeType {
    TAP,
    JUMP,
    LONG_TAP,
    COUNTER_LONG_TAP,
}

public enum DataType {
    MUSIC,
    BEAT_TEXT,
}
public enum RateStep {
    Rating,
    ReviewOnStore,
    ThankYou,
    Feedback
}
/// <summary>
/// Values are implicit from zero, so inserting or reordering members shifts every later number.
/// </summary>
public enum TypePoolObject {
    LINE_STRAIGHT,
    LINE_STRAIGHT_MASK,
    NOTE_CIRCLE,
    CIRCLE_TUT,
    CIRLE_RATE_HIT,
    CIRCLE_EXPAND_EFFECT,
    LINE_JUMP,
    COUNTER_JUMP,
    JUMP_EFFECT,
    JUMP_BARRIER,
    LONG_TAP,
    COUNTER_LONG_TAP,
    LONG_TAP_JUMP_BARRIER,
    PICKUP_POINT_STAR,
    PICKUP_POINT_CIRCLE,
    PICKUP_MOVE,
    PICKUP_MOVE_STAR
}
public enum RankTapTextType { COOL, GREAT, PERFECT, COMBO }

public enum ShopCharacterType { Random, Character }

public enum BackgroundColor { Blue, Green, Purple, Red }
public enum CellType { SONG, SONG_SELECTED, FREE_SPIN, FREE_GIFT }
public enum SpinRewardType { MUSIC_NOTE, CHARACTER, COIN_50, COIN_100, COIN_500 }
public enum BottomBarOption { None, AllTrack, Favorite }

internal enum SPRITE_TYPE {
    LINE,
    CIRCLE_MOVE,
    CIRCLE_START,
    JUMP,
}
