using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The music notes shown and the countdown to the next one. GameManager counts down; this object
/// sets its callbacks and shows every change of GameValue.MusicNote, with the Note Up or Note Down
/// sound.
/// </summary>
public class NoteObject : SingletonMono<NoteObject>
{
    /// <summary>
    /// Skips the sound of the next change only.
    /// </summary>
    public static bool IgnoreSoundOneTime = false;

    /// <summary>
    /// Set before a note is spent to play a song: that change is shown without its sound.
    /// </summary>
    public bool isIgnoreEffect = false;

    [Header("UI")]
    public Text noteTxt;
    public Text cooldownTxt;

    private int _noteShown = 0;

    void Start()
    {
        // One made by Instance outside Home (a resume in Play) has no texts and only adds notes.
        if (noteTxt == null)
        {
            enabled = false;
            return;
        }

        _noteShown = GameValue.MusicNote;
        noteTxt.text = _noteShown.ToString();
        ShowCooldown(SingletonMono<GameManager>.Instance.MusicNote_GetCooldown());

        SingletonMono<GameManager>.Instance.MusicNote_CallbackUpdate = ShowCooldown;
        // Adds the note itself, so the reward still comes while another scene is shown.
        SingletonMono<GameManager>.Instance.MusicNote_CallbackReward = () => GameValue.MusicNote += 1;
    }

    void Update()
    {
        int note = GameValue.MusicNote;
        if (note == _noteShown)
        {
            return;
        }

        if (isIgnoreEffect || IgnoreSoundOneTime)
        {
            isIgnoreEffect = false;
            IgnoreSoundOneTime = false;
        }
        else
        {
            SoundManager.PlaySound(note > _noteShown ? SingletonMono<Sounds>.Instance.Note_Up : SingletonMono<Sounds>.Instance.Note_Down);
        }

        _noteShown = note;
        noteTxt.text = note.ToString();
    }

    /// <summary>
    /// Adds the notes GameManager recovered for the time away.
    /// </summary>
    public void UpdateStatus()
    {
        GameValue.MusicNote += SingletonMono<GameManager>.Instance.MusicNote_RecoverValue;
        SingletonMono<GameManager>.Instance.MusicNote_RecoverValue = 0;
    }

    private void ShowCooldown(float seconds)
    {
        // Example: 900 seconds shows "15:00".
        cooldownTxt.text = System.TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss");
    }
}
