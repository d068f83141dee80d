/*
 * Supplies the game's sound-effect clips from one object that survives scene loads. Clips assigned
 * in the Inspector are kept. Initalize fills each field that is still null by loading a clip from
 * a Resources path, and a guard flag makes later calls return at once. Resources.Load returns null
 * when no clip exists at a path, so a field can still be null after Initalize.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Sounds : SingletonMono<Sounds> {
    public AudioClip Countdown;					
    public AudioClip Notification;
    public AudioClip Character_Dead;
    public AudioClip Character_Win;
    public AudioClip Character_Jump;
    public AudioClip Coin_Up;
    public AudioClip Coin_Down;
    public AudioClip Note_Up;
    public AudioClip Note_Down;
    public AudioClip Score_Up;
    public AudioClip Star_Picked;
    public AudioClip Button_Clicked;
    public AudioClip Button_Locked_Clicked;
    public AudioClip Icon_Clicked;
    public AudioClip Favorite_Ok;
    public AudioClip Favorite_Fail;
    public AudioClip Icon_Star_Appear;
    public AudioClip Popup_Open;
    public AudioClip Popup_Exit;
    public AudioClip Spin_Roll_Repeat;
    public AudioClip Spin_Roll_End;
    public AudioClip Spin_Character;
    public AudioClip Spin_Note;
    public AudioClip Spin_Fail;
    public AudioClip Spin_Open_Chest;

    /// <summary>
    /// Set before any loading happens, so a repeated call does nothing even if some clips failed to
    /// load.
    /// </summary>
    bool _isInitalized = false;

    void Start () {
		DontDestroyOnLoad (gameObject); 
    }

    /// <summary>
    /// Until this runs, only the clips assigned in the Inspector are available from the fields.
    /// </summary>
    public void Initalize ()
    {
        if (_isInitalized)
        {
            return;
        }
        _isInitalized = true;
        #region Initalize
        // Renames the GameObject, which is how it appears in the scene hierarchy.
        name = "- Sounds";
        // Each null check gives an Inspector assignment priority over the Resources copy. Paths
        // are relative to a Resources folder and have no file extension.
        if (Countdown == null) {
			Countdown = Resources.Load<AudioClip> ("Audio/Countdown");
		}
		if (Notification == null) {
			Notification = Resources.Load<AudioClip> ("Audio/Notification");
		}
        if (Character_Dead == null)
        {
            // Some asset names differ from their field names, such as Character Death for
            // Character_Dead and Pick Star for Star_Picked. The path, not the field name, must
            // match the asset.
            Character_Dead = Resources.Load<AudioClip>("Audio/Character Death");
        }
        if (Character_Jump == null)
        {
            Character_Jump = Resources.Load<AudioClip>("Audio/Character Jump");
        }
        if (Character_Win == null)
        {
            Character_Win = Resources.Load<AudioClip>("Audio/Character Win");
        }
        if (Coin_Up == null)
        {
            Coin_Up = Resources.Load<AudioClip>("Audio/Coin Up");
        }
        if (Coin_Down == null)
        {
            Coin_Down = Resources.Load<AudioClip>("Audio/Coin Down");
        }
        if (Note_Up == null)
        {
            Note_Up = Resources.Load<AudioClip>("Audio/Note Up");
        }
        if (Note_Down == null)
        {
            Note_Down = Resources.Load<AudioClip>("Audio/Note Down");
        }
        if (Score_Up == null)
        {
            Score_Up = Resources.Load<AudioClip>("Audio/Score Up");
        }
        if (Star_Picked == null)
        {
            Star_Picked = Resources.Load<AudioClip>("Audio/Pick Star");
        }
        if (Button_Clicked == null)
        {
            Button_Clicked = Resources.Load<AudioClip>("Audio/Button Clicked");
        }
        if (Button_Locked_Clicked == null)
        {
            Button_Locked_Clicked = Resources.Load<AudioClip>("Audio/Button Locked Clicked");
        }
        if (Icon_Clicked == null)
        {
            Icon_Clicked = Resources.Load<AudioClip>("Audio/Icon Clicked");
        }
        if (Favorite_Ok == null)
        {
            // The favorite clips load from assets whose names end in Clicked, which their field
            // names lack.
            Favorite_Ok = Resources.Load<AudioClip>("Audio/Favorite Ok Clicked");
        }
        if (Favorite_Fail == null)
        {
            Favorite_Fail = Resources.Load<AudioClip>("Audio/Favorite Fail Clicked");
        }
        if (Icon_Star_Appear == null)
        {
            Icon_Star_Appear = Resources.Load<AudioClip>("Audio/Icon Star Appear");
        }
        if (Popup_Open == null)
        {
            Popup_Open = Resources.Load<AudioClip>("Audio/Popup Open");
        }
        if (Popup_Exit == null)
        {
            Popup_Exit = Resources.Load<AudioClip>("Audio/Popup Exit");
        }
        if (Spin_Roll_Repeat == null)
        {
            Spin_Roll_Repeat = Resources.Load<AudioClip>("Audio/Spin Roll Repeat");
        }
        if (Spin_Roll_End == null)
        {
            Spin_Roll_End = Resources.Load<AudioClip>("Audio/Spin Roll End");
        }
        if (Spin_Character == null)
        {
            // The three spin reward clips load from assets named Spin Reward, unlike their fields.
            Spin_Character = Resources.Load<AudioClip>("Audio/Spin Reward Character");
        }
        if (Spin_Note == null)
        {
            Spin_Note = Resources.Load<AudioClip>("Audio/Spin Reward Note");
        }
        if (Spin_Fail == null)
        {
            Spin_Fail = Resources.Load<AudioClip>("Audio/Spin Reward Fail");
        }
        if (Spin_Open_Chest == null)
        {
            Spin_Open_Chest = Resources.Load<AudioClip>("Audio/Spin Open Chest");
        }
        #endregion
    }
}
