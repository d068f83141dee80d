using EazyTools.SoundManager;
using UnityEngine;

/// <summary>
/// Base of the popups. IsShowed and IgnoreSoundOneTime are shared by every popup, and by the
/// confirm and loading overlays too.
/// </summary>
public abstract class Popup : MonoBehaviour
{
    /// <summary>
    /// Silences the next popup open or close sound, then clears itself.
    /// </summary>
    public static bool IgnoreSoundOneTime = false;
    public static bool IsShowed = false;

    /// <summary>
    /// Plays a popup sound, unless IgnoreSoundOneTime is set, in which case it only clears it.
    /// </summary>
    public static void PlayPopupSound(AudioClip clip)
    {
        if (IgnoreSoundOneTime)
        {
            IgnoreSoundOneTime = false;
            return;
        }

        SoundManager.PlaySound(clip);
    }

    public virtual void Appear()
    {
        IsShowed = true;
        PlayPopupSound(SingletonMono<Sounds>.Instance.Popup_Open);
    }

    /// <summary>
    /// Derived popups call this first, then run their own close animation.
    /// </summary>
    public virtual void Disappear()
    {
        IsShowed = false;
        PlayPopupSound(SingletonMono<Sounds>.Instance.Popup_Exit);
    }

    /// <summary>
    /// Hides the popup at once, with no animation and no sound.
    /// </summary>
    public abstract void Disable();

    /// <summary>
    /// Moves a popup with several steps on, with a value of its own (a rating, or null).
    /// </summary>
    public virtual void NextStep(object value)
    {
    }
}
