using UnityEngine;

public class Background : SingletonMono<Background>
{
    [Header("Colors")]
    public Color Color_HomeSong_Line_Locked;
    public Color Color_Play_Button_Blue;
    public Color Color_Play_Button_Green;
    public Color Color_Play_Button_Purple;
    public Color Color_Play_Button_Red;
    public Color Color_Play_Button_Silver;

    public Color getColorUI(int colorIndex)
    {
        return Color.white;
    }
}
