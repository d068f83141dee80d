// Stand-in for the scene and prefab files Unity would load: each scene and each Resources prefab is built
// in code here, with the objects, names, tags, components and field links its scripts look up, and blank
// placeholder art. A method marked [Scene("Name")] builds a scene; one marked [Prefab("path")] builds a
// prefab asset, made once and copied by Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute { public string Name; public SceneAttribute(string name) { Name = name; } }

[AttributeUsage(AttributeTargets.Method)]
public class PrefabAttribute : Attribute { public string Path; public PrefabAttribute(string path) { Path = path; } }

public static class Scenes
{
    static readonly Dictionary<string, MethodInfo> _scenes = new Dictionary<string, MethodInfo>();
    static readonly Dictionary<string, MethodInfo> _prefabMakers = new Dictionary<string, MethodInfo>();
    static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

    /// <summary>Hands the engine the scene builder and the prefab provider.</summary>
    public static void Install()
    {
        foreach (var m in typeof(Scenes).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            foreach (SceneAttribute a in m.GetCustomAttributes(typeof(SceneAttribute), false)) _scenes[a.Name] = m;
            foreach (PrefabAttribute a in m.GetCustomAttributes(typeof(PrefabAttribute), false)) _prefabMakers[a.Path] = m;
        }
        _prefabs.Clear();
        SceneManager.Builder = Build;
        Resources.PrefabProvider = Prefab;
    }

    static void Build(string name)
    {
        if (!_scenes.TryGetValue(name, out var m)) { Debug.LogError("Scene not found: " + name); return; }
        m.Invoke(null, null);
    }

    /// <summary>The prefab asset for a path, built the first time it is asked for.</summary>
    public static GameObject Prefab(string path)
    {
        if (_prefabs.TryGetValue(path, out var go) && go != null) return go;
        if (!_prefabMakers.TryGetValue(path, out var m)) return null;
        Runtime.BeginBuild();
        try { go = (GameObject)m.Invoke(null, null); }
        finally { Runtime.EndBuild(); }
        go.name = path.Substring(path.LastIndexOf('/') + 1);
        return _prefabs[path] = Runtime.MakePrefab(go);
    }
}

/// <summary>Short ways to lay out objects in the scene builders.</summary>
public static class Make
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        return go;
    }
    public static GameObject Obj(string name, GameObject parent, string tag = null) => Obj(name, parent?.transform, tag);

    public static T Add<T>(string name, GameObject parent, string tag = null) where T : Component => Obj(name, parent, tag).AddComponent<T>();

    public static RectTransform Rect(GameObject go, float width, float height)
    {
        var rt = go.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent, float width = 100, float height = 100)
    {
        var image = Add<Image>(name, parent);
        Rect(image.gameObject, width, height);
        image.sprite = Sprite();
        return image;
    }

    /// <summary>A button wired, as the scene file would, to a public method of a script.</summary>
    public static Button Button(string name, GameObject parent, UnityEngine.Object target, string method, string label = null)
    {
        var image = Image(name, parent);
        var b = image.gameObject.AddComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method);
        if (label != null) Text("Text", image.gameObject, label);
        return b;
    }

    /// <summary>Blank placeholder art.</summary>
    public static Sprite Sprite() => UnityEngine.Sprite.Create(new Texture2D(1, 1), new UnityEngine.Rect(0, 0, 1, 1), Vector2.zero);
    public static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => Sprite()).ToArray();
}
