using UnityEngine;

public class FreeGift : SingletonMono<FreeGift>
{
    public static bool isReady = false;

    public void SetupDelegate()
    {
    }
}
