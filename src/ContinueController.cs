using UnityEngine;

public class ContinueController : MonoBehaviour
{
    public static void CheckUnlockNextSong()
    {
    }
}
