using UnityEngine;

/// <summary>
/// The Home theme colours. The UI colour index is the selected map (DataBackground.getColor()).
/// </summary>
public class Background : SingletonMono<Background>
{
    [Header("Colors")]
    public Color[] Color_UI;
    public Color Color_HomeSong_Line_Locked;
    public Color Color_Play_Button_Blue;
    public Color Color_Play_Button_Green;
    public Color Color_Play_Button_Purple;
    public Color Color_Play_Button_Red;
    public Color Color_Play_Button_Silver;

    public Color getColorUI(int colorIndex)
    {
        return Color_UI[colorIndex];
    }
}
