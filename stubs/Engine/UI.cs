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
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added in code, plus persistent ones (target and method name, as the scene wires a
    /// button to a script) that Instantiate points at the copy's own scripts.</summary>
    public abstract class UnityEventBase
    {
        internal List<(Object target, string method)> Persistent = new List<(Object, string)>();
        public void AddPersistentListener(Object target, string method) => Persistent.Add((target, method));
        public int GetPersistentEventCount() => Persistent.Count;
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
        public void RemoveListener(UnityAction call) => _calls.Remove(call);
        public void RemoveAllListeners() => _calls.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in _calls.ToArray()) c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _calls.Remove(call);
        public void RemoveAllListeners() => _calls.Clear();
        public void Invoke(T0 arg)
        {
            InvokePersistent(arg);
            foreach (var c in _calls.ToArray()) c(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int id) => false;
        public void SetSelectedGameObject(GameObject go) { }
    }
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => (RectTransform)transform;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color = new Color(color.r, color.g, color.b, alpha);
        public void SetAllDirty() { }
    }
    public class MaskableGraphic : Graphic { public bool maskable = true; }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginVertical { Bottom, Top }
        public enum OriginHorizontal { Left, Right }
        public enum Origin360 { Bottom, Right, Top, Left }
        public Sprite sprite;
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public Type type = Type.Simple;
        public FillMethod fillMethod = FillMethod.Radial360;
        public float fillAmount = 1f;
        public bool fillClockwise = true;
        public int fillOrigin;
        public bool preserveAspect;
        public void SetNativeSize() { }
    }
    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
        public bool supportRichText = true;
    }

    public class Mask : Behaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : Behaviour { }
    public class CanvasScaler : Behaviour { }
    public class GraphicRaycaster : Behaviour { }
    public class Outline : Behaviour { public Color effectColor; }
    public class Shadow : Behaviour { public Color effectColor; }
    public class LayoutElement : Behaviour { public float preferredWidth, preferredHeight, minWidth, minHeight; public bool ignoreLayout; }
    public class ContentSizeFitter : Behaviour { }
    public class GridLayoutGroup : Behaviour { public Vector2 cellSize, spacing; public int constraintCount; }
    public class HorizontalLayoutGroup : Behaviour { public float spacing; }
    public class VerticalLayoutGroup : Behaviour { public float spacing; }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        public void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a player's press does: nothing unless the button is interactable and active.</summary>
        public bool Click()
        {
            if (!interactable || !isActiveAndEnabled) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        public bool isOn { get => _isOn; set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f, value;
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        public string text = "";
        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool vertical = true, horizontal;
        public Vector2 normalizedPosition;
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}

namespace TMPro
{
    using UnityEngine;
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36f;
        public bool richText = true;
        public void SetText(string t) => text = t;
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
