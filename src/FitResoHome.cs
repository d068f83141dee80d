using UnityEngine;

/// <summary>
/// Fits the song rows to the screen: each row takes the canvas width, and the selected row's name
/// gets a smaller font when it is long.
/// </summary>
public class FitResoHome : SingletonMono<FitResoHome>
{
    public RectTransform canvas;
    public int nameFontSize = 60;
    public int nameLengthMax = 16;

    public void Fit_HomeSong(HomeSong cell)
    {
        FitWidth(cell.GetComponent<RectTransform>());
    }

    public void Fit_HomeSongSelected(HomeSongSelected cell, string songName)
    {
        FitWidth(cell.GetComponent<RectTransform>());

        // Example: a 24 letter name with a maximum of 16 gets 60 * 16 / 24 = 40.
        cell.nameTxt.fontSize = songName.Length > nameLengthMax ? nameFontSize * nameLengthMax / songName.Length : nameFontSize;
    }

    private void FitWidth(RectTransform rect)
    {
        rect.sizeDelta = new Vector2(canvas.sizeDelta.x, rect.sizeDelta.y);
    }
}
