using UnityEngine;

/// <summary>
/// Scene singleton. Instance returns the live component of type T: the cached one, else the one
/// found in the scene, else a new object named after T that holds it. A destroyed component
/// compares equal to null, so a scene change drops the cache and the next read looks again.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T _cachedInstance;

    public static T Instance {
        get {
            if (_cachedInstance == null) {
                _cachedInstance = FindObjectOfType<T>();
                if (_cachedInstance == null) {
                    _cachedInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _cachedInstance;
        }
    }

    /// <summary>
    /// True when no live T exists. Unlike Instance, it never creates one.
    /// </summary>
    public static bool IsNull() {
        if (_cachedInstance == null) {
            _cachedInstance = FindObjectOfType<T>();
        }
        return _cachedInstance == null;
    }
}
