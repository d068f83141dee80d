using UnityEngine;

public class NoteObject : SingletonMono<NoteObject>
{
    public static bool IgnoreSoundOneTime = false;

    public bool isIgnoreEffect = false;

    public void UpdateStatus()
    {
    }
}
