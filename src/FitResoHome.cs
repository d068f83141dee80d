using UnityEngine;

public class FitResoHome : SingletonMono<FitResoHome>
{
    public void Fit_HomeSong(HomeSong cell)
    {
    }

    public void Fit_HomeSongSelected(HomeSongSelected cell, string songName)
    {
    }
}
