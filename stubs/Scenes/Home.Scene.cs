// Stand-in for the "Home" scene file.
using UnityEngine;

public static class HomeSceneFile
{
    [Scene("Home")]
    static void Build()
    {
        var canvas = Make.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var camera = Make.Obj("Main Camera", (Transform)null, "MainCamera");
        camera.AddComponent<Camera>();
        PopupsFile.Build(canvas);
        SettingsPopupFile.Build(canvas);
        HomeRewardsFile.Build(canvas);
    }
}
