using UnityEngine;
using UnityEngine.UI;
using DataManager;

/// <summary>
/// The Play scene's backdrop and the look of its path, both by the selected map theme (indices 0
/// to 3, so each array needs four entries; colors needs at least one).
/// </summary>
public class BackgroundPlay : SingletonMono<BackgroundPlay>
{
    [Header("Reference")]
    public Image backgroundImg;
    public Color[] colors;
    public ParticleSystem particle;
    public Sprite[] sprMapLine;
    public Sprite[] sprMapCircle;
    public Sprite[] sprMapStart;

    private int _colorIndex = -1;

    /// <summary>
    /// Steps the backdrop to the next colour, starting from the theme's own.
    /// </summary>
    public void ChangeColor()
    {
        if (_colorIndex == -1)
            _colorIndex = DataBackground.getColor();
        _colorIndex = (_colorIndex + 1) % colors.Length;
        LeanTween.color(backgroundImg.rectTransform, colors[_colorIndex], 0.3f);
    }

    public void ShowParticle()
    {
        particle.Play();
    }

    /// <summary>
    /// Skins a piece as it spawns. The first and last circles are the large ones.
    /// </summary>
    public void ChangeSprite(PoolElement element)
    {
        int map = DataBackground.getMapSelected();
        switch (element.Type)
        {
            case TypePoolObject.LINE_STRAIGHT:
                element.GetGameGO(false).GetComponent<Image>().sprite = sprMapLine[map];
                break;
            case TypePoolObject.LINE_STRAIGHT_MASK:
                element.GetGameGO(false).GetComponent<Image>().sprite = sprMapLine[map];
                element.GetGameGO(false).transform.GetChild(0).GetComponent<Image>().sprite = sprMapLine[map];
                break;
            case TypePoolObject.NOTE_CIRCLE:
                element.GetGameGO(false).GetComponent<Image>().sprite = element.LocalScale.x > 1 ? sprMapStart[map] : sprMapCircle[map];
                break;
        }
    }
}
