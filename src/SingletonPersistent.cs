using UnityEngine;

/// <summary>
/// Singleton that survives scene loads. The first copy to wake keeps itself with
/// DontDestroyOnLoad; a later copy, such as the one a reloaded scene holds, destroys itself.
/// </summary>
public class SingletonPersistent<T> : SingletonMono<T> where T : MonoBehaviour {
    protected virtual void Awake() {
        if (_cachedInstance == null) {
            _cachedInstance = this as T;
        }

        if (_cachedInstance == this) {
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
    }
}
