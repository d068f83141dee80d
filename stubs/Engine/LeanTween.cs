// Stand-in for the LeanTween and DOTween plug-ins: tweens really change scale, position, rotation, colour
// and alpha over the simulated clock, then call their completion. Easing is accepted and played linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
    internal GameObject Target;
    internal Action<float> Apply;
    internal float Duration, Elapsed;
    internal bool Loop, Started;
    internal Action StartAction;
    internal Action Complete;
    internal Action<float> Update;
    public float delay;
    public int id;
    /// <summary>
    /// The plain id here; LeanTween's uniqueId packs a reuse counter in with the id.
    /// </summary>
    public int uniqueId => id;
    public bool useRecursion = true;

    public LTDescr setOnComplete(Action onComplete) { Complete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { Update = onUpdate; return this; }
    public LTDescr setEase(LeanTweenType ease) => this;
    public LTDescr setLoopClamp() { Loop = true; return this; }
    public LTDescr setRecursive(bool recursive) { useRecursion = recursive; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> _tweens = new List<LTDescr>();
    static int _nextId = 1;
    static bool _hooked;

    static void Hook()
    {
        if (_hooked) return;
        _hooked = true;
        Runtime.OnFrame += StepAll;
    }

    internal static void StepAll()
    {
        if (!_tweens.Any()) return;
        foreach (var t in _tweens.ToArray())
        {
            if (!_tweens.Contains(t)) continue;
            if (t.Target == null) { _tweens.Remove(t); continue; }
            if (t.delay > 0) { t.delay -= Runtime.FrameTime; if (t.delay > 1e-6f) continue; t.delay = 0; }
            if (!t.Started) { t.Started = true; t.StartAction?.Invoke(); }
            t.Elapsed += Runtime.FrameTime;
            float ratio = t.Duration <= 0 ? 1f : Mathf.Clamp01(t.Elapsed / t.Duration);
            t.Apply(ratio);
            t.Update?.Invoke(ratio);
            if (ratio >= 1f)
            {
                if (t.Loop) { t.Elapsed = 0; continue; }
                _tweens.Remove(t);
                t.Complete?.Invoke();
            }
        }
    }

    /// <summary>A tween of a value from what it is when the tween starts (after its delay) to the target.</summary>
    static LTDescr Add<T>(GameObject go, float time, Func<T> get, Action<T> set, T to, Func<T, T, float, T> lerp)
    {
        Hook();
        var d = new LTDescr { Target = go, Duration = time, id = _nextId++ };
        T from = default;
        d.StartAction = () => from = get();
        d.Apply = r => set(lerp(from, to, r));
        _tweens.Add(d);
        return d;
    }
    static LTDescr AddV(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to) => Add(go, time, get, set, to, Vector3.LerpUnclamped);
    static LTDescr AddF(GameObject go, float time, Func<float> get, Action<float> set, float to) => Add(go, time, get, set, to, (a, b, r) => a + (b - a) * r);

    public static LTDescr scale(GameObject go, Vector3 to, float time) => AddV(go, time, () => go.transform.localScale, v => go.transform.localScale = v, to);
    public static LTDescr scale(RectTransform rt, Vector3 to, float time) => scale(rt.gameObject, to, time);
    /// <summary>Along a cubic Bezier path given as start, two control points and end.</summary>
    public static LTDescr move(GameObject go, Vector3[] path, float time) => AddF(go, time, () => 0f, r =>
    {
        float u = 1 - r;
        go.transform.position = path[0] * (u * u * u) + path[1] * (3 * u * u * r) + path[2] * (3 * u * r * r) + path[3] * (r * r * r);
    }, 1f);
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) => AddV(go, time, () => go.transform.localPosition, v => go.transform.localPosition = v, to);
    public static LTDescr moveLocalX(GameObject go, float to, float time) => AddF(go, time, () => go.transform.localPosition.x, x => { var p = go.transform.localPosition; go.transform.localPosition = new Vector3(x, p.y, p.z); }, to);
    public static LTDescr moveLocalY(GameObject go, float to, float time) => AddF(go, time, () => go.transform.localPosition.y, y => { var p = go.transform.localPosition; go.transform.localPosition = new Vector3(p.x, y, p.z); }, to);
    public static LTDescr moveLocalZ(GameObject go, float to, float time) => AddF(go, time, () => go.transform.localPosition.z, z => { var p = go.transform.localPosition; go.transform.localPosition = new Vector3(p.x, p.y, z); }, to);
    public static LTDescr rotateZ(GameObject go, float to, float time) => AddF(go, time, () => go.transform.localEulerAngles.z, z => { var e = go.transform.localEulerAngles; go.transform.localEulerAngles = new Vector3(e.x, e.y, z); }, to);

    static IEnumerable<Graphic> Graphics(GameObject go, bool recursive) =>
        recursive ? go.GetComponentsInChildren<Graphic>(true) : go.GetComponents<Graphic>();

    public static LTDescr alpha(RectTransform rt, float to, float time) => alpha(rt.gameObject, to, time);
    public static LTDescr alpha(GameObject go, float to, float time)
    {
        LTDescr d = null;
        var from = new Dictionary<Graphic, float>();
        d = AddF(go, time, () => { foreach (var g in Graphics(go, d.useRecursion)) from[g] = g.color.a; return 0f; },
            r => { foreach (var kv in from) { var c = kv.Key.color; kv.Key.color = new Color(c.r, c.g, c.b, kv.Value + (to - kv.Value) * r); } }, 1f);
        return d;
    }
    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time) => AddF(group.gameObject, time, () => group.alpha, a => group.alpha = a, to);
    public static LTDescr alphaText(RectTransform rt, float to, float time)
    {
        var text = rt.GetComponent<Text>();
        return AddF(rt.gameObject, time, () => text.color.a, a => { var c = text.color; text.color = new Color(c.r, c.g, c.b, a); }, to);
    }
    public static LTDescr color(RectTransform rt, Color to, float time) => color(rt.gameObject, to, time);
    public static LTDescr color(GameObject go, Color to, float time)
    {
        LTDescr d = null;
        var from = new Dictionary<Graphic, Color>();
        d = AddF(go, time, () => { foreach (var g in Graphics(go, d.useRecursion)) from[g] = g.color; return 0f; },
            r => { foreach (var kv in from) kv.Key.color = Color.Lerp(kv.Value, to, r); }, 1f);
        return d;
    }
    public static void cancel(GameObject go) => _tweens.RemoveAll(t => t.Target == (object)go);
    public static void cancel(RectTransform rt) => cancel(rt.gameObject);
    public static void cancel(int uniqueId) => _tweens.RemoveAll(t => t.id == uniqueId);
    public static bool isTweening(GameObject go) => _tweens.Any(t => t.Target == (object)go);
    public static bool isTweening(RectTransform rt) => isTweening(rt.gameObject);
    public static bool isTweening(int uniqueId) => _tweens.Any(t => t.id == uniqueId);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Only a Transform target does anything here, and it cancels every tween on that object,
        /// LeanTween's included. DOTween kills only the tweens whose target is the given object, of
        /// any type.
        /// </summary>
        public static void Kill(object target)
        {
            if (target is Transform t) LeanTween.cancel(t.gameObject);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Returns nothing here; DOTween returns the tween it starts.
        /// </summary>
        public static void DOLocalMoveZ(this Transform target, float endValue, float duration) =>
            LeanTween.moveLocalZ(target.gameObject, endValue, duration);
    }
}
