// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour, with Unity's
// null for destroyed objects, Instantiate as a copy, and the messages the engine sends by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o._destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && _destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null || obj._destroyed) return;
            if (t > 0) { Runtime.After(t, () => Destroy(obj)); return; }
            Runtime.QueueDestroy(obj);
        }
        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj is null || obj._destroyed) return;
            Runtime.DestroyNow(obj);
        }
        /// <summary>
        /// For a child this marks its root as persistent; Unity's only works on root objects and
        /// warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiator.Copy(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiator.Copy(original, parent);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in Runtime.SceneComponents(false)) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Runtime.SceneComponents(false).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _persistent;
        internal bool _asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here; Unity gives plain objects a Transform.
            var t = new RectTransform();
            t._gameObject = this;
            _components.Add(t);
            Runtime.Roots.Add(this);
        }
        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Runtime.HierarchyActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Runtime.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)transform.FindInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.AllInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void SendMessage(string methodName)
        {
            foreach (var c in _components.ToArray())
                if (c is MonoBehaviour mb && !c._destroyed) Runtime.Call(mb, methodName);
        }

        /// <summary>
        /// Matches the whole name only; Unity also takes a slash-separated path.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var t in Runtime.SceneTransforms(false)) if (t.gameObject.name == name) return t.gameObject;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An undefined tag gives null here; Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var t in Runtime.SceneTransforms(false)) if (t.gameObject.tag == tag) return t.gameObject;
            return null;
        }
    }


    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Takes one type; Unity's attribute can name up to three.
        /// </summary>
        public RequireComponent(Type t) { m_Type0 = t; }
    }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken, _started;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Runtime.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine(this, routine);
            _coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine co) { if (co != null) { co.Stop(); _coroutines.Remove(co); } }
        public void StopAllCoroutines()
        {
            foreach (var co in _coroutines.ToArray()) co.Stop();
            _coroutines.Clear();
        }

        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);

    }

    /// <summary>Copies a GameObject tree with its components and field values; references into the copied tree point into the copy.</summary>
    static class Instantiator
    {
        public static Object Copy(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Any other Object comes back as itself, not a copy; Unity copies it.
            if (src == null) return original;
            var map = new Dictionary<Object, Object>();
            Runtime.SuspendAwake++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { Runtime.SuspendAwake--; }
            Runtime.AwakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer; go._activeSelf = src._activeSelf;
            map[src] = go;
            var st = src.transform; var t = (RectTransform)go.transform;
            t.CopyFrom(st);
            map[st] = t;
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                var nc = (Component)c.ShallowCopy();
                nc._gameObject = go; nc._awoken = false; nc._started = false;
                if (nc is MonoBehaviour mb) typeof(MonoBehaviour).GetField("_coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Coroutine>());
                go._components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.Children.ToArray())
            {
                var cgo = CopyTree(child.gameObject, map);
                Runtime.Roots.Remove(cgo);
                cgo.transform._parent = t; t.Children.Add(cgo.transform);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(MonoBehaviour)) continue;
                    var v = f.GetValue(c);
                    if (v == null) continue;
                    var nv = RemapValue(v, map);
                    if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
                }
        }

        static object RemapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Events.UnityEventBase ev) return ev.CopyFor(map);
            if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(RemapValue(na.GetValue(i), map), i);
                return na;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)v) list.Add(item == null ? null : RemapValue(item, map));
                return list;
            }
            return v;
        }
    }
}
