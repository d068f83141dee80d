// Stand-in for the music note, free gift and free spin part of the "Home" scene file.
using UnityEngine;

public static class HomeRewardsFile
{
    public static void Build(GameObject canvas)
    {
    }
}
