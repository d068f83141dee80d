using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop map's background. Each theme change fades it to the next of its colours, in turn.
/// </summary>
public class BackgroundShopMap : SingletonMono<BackgroundShopMap>
{
    public Image backgroundImg;
    public Color[] colors;

    private int _colorIndex;

    public void ChangeColor()
    {
        _colorIndex = (_colorIndex + 1) % colors.Length;
        LeanTween.color(backgroundImg.rectTransform, colors[_colorIndex], 0.5f);
    }
}
