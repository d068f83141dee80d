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
            case "type": Type(words.Skip(1).ToArray()); break;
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

    /// <summary>Prints what a public property, field or non-void method of an active script returns, on the
    /// named object where one is given. It only reads: a void method is not run.</summary>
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
            object result;
            switch (target.GetType().GetMember(parts[1], BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public).FirstOrDefault(m => m is not MethodInfo method || method.ReturnType != typeof(void)))
            {
                case PropertyInfo property: result = property.GetValue(target); break;
                case FieldInfo field: result = field.GetValue(target); break;
                case MethodInfo method:
                    var ps = method.GetParameters();
                    result = method.Invoke(target, ps.Select((p, i) => i < args.Length ? Convert.ChangeType(args[i].Trim('"'), p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray());
                    break;
                default: Debug.Log("No value " + parts[1] + " to read on " + parts[0]); return;
            }
            Debug.Log(parts[1] + " = " + result);
        });
    }

    /// <summary>A player's typing: the rest of the line after the object's name becomes the text of the
    /// active, interactable InputField on that object.</summary>
    void Type(string[] words)
    {
        Runtime.Run(() =>
        {
            var fields = UnityEngine.Object.FindObjectsOfType<InputField>().Where(f => f.isActiveAndEnabled && f.interactable).ToList();
            for (int n = words.Length; n > 0; n--)
            {
                var field = fields.FirstOrDefault(f => f.gameObject.name == string.Join(" ", words.Take(n)));
                if (field == null) continue;
                field.text = string.Join(" ", words.Skip(n));
                return;
            }
            Debug.Log("No active input field " + string.Join(" ", words));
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
