// Stand-in for the settings popup's part of the "Home" scene file.
using UnityEngine;

public static class SettingsPopupFile
{
    public static void Build(GameObject canvas)
    {
    }
}
