using UnityEngine;

public class BackgroundPlay : SingletonMono<BackgroundPlay>
{
    public void ChangeColor()
    {
    }

    public void ShowParticle()
    {
    }

    public void ChangeSprite(PoolElement element)
    {
    }
}
