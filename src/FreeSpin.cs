using UnityEngine;

public class FreeSpin : SingletonMono<FreeSpin>
{
    public static bool isReady = false;
    public static bool isAnnouncedFreeSpin = false;

    public void SetupCallback()
    {
    }
}
