// Stand-in for the Unity engine's events and uGUI (UnityEngine.UI) with TextMeshPro's text: the members the
// game's scripts use. Nothing is drawn; the host's `screen` command prints the texts, and `click` runs a
// Button's onClick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners added in code, plus persistent ones (target and method name, as the scene wires a
    /// button to a script) that Instantiate points at the copy's own scripts.</summary>
    public abstract class UnityEventBase
    {
        internal List<(Object target, string method)> Persistent = new List<(Object, string)>();
        public void AddPersistentListener(Object target, string method) => Persistent.Add((target, method));
        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (t, m) in Persistent) copy.Persistent.Add((t != null && map.TryGetValue(t, out var n) ? n : t, m));
            return copy;
        }
        protected void InvokePersistent(object arg)
        {
            foreach (var (target, method) in Persistent.ToArray())
            {
                if (target == null) continue;
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
                    ?? target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method);
                if (m == null) throw new MissingMethodException(target.GetType().Name, method);
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveAllListeners() => _calls.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in _calls.ToArray()) c();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum Origin360 { Bottom, Right, Top, Left }
        public Sprite sprite;
        public Type type = Type.Simple;
        public float fillAmount = 1f;
        public bool fillClockwise = true;
        public int fillOrigin;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Mask : Behaviour { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Does nothing, unlike Unity, where Select makes this the EventSystem's selected object.
        /// </summary>
        public void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a player's press does: nothing unless the button is interactable and active.</summary>
        public bool Click()
        {
            // Only this button's own flag is checked, so a parent CanvasGroup with interactable
            // off doesn't block the press here as it does in Unity.
            if (!interactable || !isActiveAndEnabled) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
        /// <summary>
        /// Empty, unlike Unity, where this focuses the field so it starts taking typed text.
        /// </summary>
        public void ActivateInputField() { }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
    public class TextMeshProUGUI : TMP_Text { }
}
