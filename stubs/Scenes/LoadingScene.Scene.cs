// Stand-in for the "Loading" scene file: the start scene, with its progress text, its bars and its music.
using UnityEngine;

public static class LoadingSceneFile
{
    [Scene("Loading")]
    static void Build()
    {
        var canvas = Make.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var camera = Make.Obj("Main Camera", (Transform)null, "MainCamera");
        camera.AddComponent<Camera>();

        var background = Make.Image("Progress Background", canvas, 800, 40);
        var bar = Make.Image("Progress", background.gameObject, 800, 40);
        var text = Make.Text("Download Text", canvas);
        var music = Make.Obj("Music Loading", canvas);
        var source = music.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Audio/Loading");
        music.SetActive(false);

        PopupsFile.Build(canvas);
        var loading = Make.Obj("Loading Scene", canvas).AddComponent<LoadingScene>();
        loading.downloadTxt = text;
        loading.progressImg = bar.rectTransform;
        loading.progressBackground = background.rectTransform;
        loading.musicLoading = music;
    }
}
