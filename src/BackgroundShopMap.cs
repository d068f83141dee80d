using UnityEngine;

public class BackgroundShopMap : SingletonMono<BackgroundShopMap>
{
    public void ChangeColor()
    {
    }
}
