// The host's commands over the stand-in engine: frames of simulated time, the player's finger, the
// buttons, and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost
{
    public bool Quit => Runtime.QuitRequested;

    public void Start()
    {
        Scenes.Install();
        Runtime.Run(() => SceneManager.LoadNow("Loading"));
        Runtime.Frames(1);
    }

    public void Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "wait": Runtime.Seconds(double.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "screen": Screen(); break;
            case "call": Call(words.Skip(1).ToArray()); break;
            case "click": Click(string.Join(" ", words.Skip(1))); break;
            case "tap": Input.Press(); Runtime.Frames(1); Input.Release(); break;
            case "hold": Input.Press(); break;
            case "release": Input.Release(); break;
            case "pause": Runtime.ApplicationPause(true); break;
            case "resume": Runtime.ApplicationPause(false); break;
            case "quit": Runtime.QuitRequested = true; break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }

    /// <summary>The scene's name, then each active object that shows text, with its text, in hierarchy order.</summary>
    void Screen()
    {
        Debug.Log("== " + SceneManager.GetActiveScene().name);
        foreach (var c in UnityEngine.Object.FindObjectsOfType<Graphic>())
        {
            string text = c is Text t ? t.text : c is TMPro.TMP_Text tmp ? tmp.text : null;
            if (text != null && c.isActiveAndEnabled) Debug.Log(c.gameObject.name + ": " + text.Replace("\n", "\\n"));
        }
    }

    /// <summary>Calls a public method of an active script, on the named object where one is given.</summary>
    void Call(string[] words)
    {
        int at = Array.FindIndex(words, w => w.Contains('.') && !w.StartsWith("\""));
        string objectName = string.Join(" ", words.Take(at));
        var parts = words[at].Split('.');
        var args = words.Skip(at + 1).ToArray();
        Runtime.Run(() =>
        {
            var target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .FirstOrDefault(m => m.GetType().Name == parts[0] && m.isActiveAndEnabled && (objectName == "" || m.gameObject.name == objectName));
            if (target == null) { Debug.Log("No active " + parts[0] + (objectName == "" ? "" : " on " + objectName)); return; }
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(m => m.Name == parts[1] && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            var ps = method.GetParameters();
            var values = ps.Select((p, i) => i < args.Length ? Convert.ChangeType(args[i].Trim('"'), p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
            var result = method.Invoke(target, values);
            if (method.ReturnType != typeof(void)) Debug.Log(parts[1] + " = " + result);
        });
    }

    /// <summary>What a player's press on the named button does.</summary>
    void Click(string objectName)
    {
        Runtime.Run(() =>
        {
            var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == objectName && b.isActiveAndEnabled);
            if (button == null) { Debug.Log("No active button " + objectName); return; }
            button.Click();
        });
    }
}
