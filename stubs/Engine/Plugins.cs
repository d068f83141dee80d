// Stand-ins for the plug-ins the scripts call: EazyTools' sound manager (prints what it plays, silent at
// volume 0), PathologicalGames' pools, AudioVisualizer's beat events, EnhancedUI's scroller, and the video
// capture (Everyplay), share (NativeShare) and notification (SimpleAndroidNotifications) services, which
// print what they are asked to do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace EazyTools.SoundManager
{
    public static class SoundManager
    {
        public static float globalSoundsVolume = 1f;
        public static float globalUISoundsVolume = 1f;
        public static int PlaySound(AudioClip clip, float volume = 1f) => Play("PlaySound", clip, globalSoundsVolume * volume);
        public static int PlayUISound(AudioClip clip, float volume = 1f) => Play("PlayUISound", clip, globalUISoundsVolume * volume);
        /// <summary>
        /// This plays nothing and only logs the clip's name. Every played sound gets the same id,
        /// 0, and a null clip or a volume of 0 or less gives -1. EazyTools instead gives each
        /// playing sound its own audio id.
        /// </summary>
        static int Play(string how, AudioClip clip, float volume)
        {
            if (clip == null || volume <= 0f) return -1;
            Debug.Log("SoundManager." + how + ": " + clip.name);
            return 0;
        }
    }
}

namespace PathologicalGames
{
    /// <summary>A pool: Spawn reuses a despawned copy of the prefab or instantiates one under the pool.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        readonly Dictionary<GameObject, Stack<Transform>> _free = new Dictionary<GameObject, Stack<Transform>>();
        readonly Dictionary<Transform, GameObject> _prefabOf = new Dictionary<Transform, GameObject>();

        void Awake() => PoolManager.Pools[string.IsNullOrEmpty(poolName) ? name : poolName] = this;
        void OnDestroy() { var key = string.IsNullOrEmpty(poolName) ? name : poolName; if (PoolManager.Pools.Get(key) == this) PoolManager.Pools.Remove(key); }

        public Transform Spawn(GameObject prefab) => Spawn(prefab.transform);
        public Transform Spawn(Transform prefab)
        {
            var go = prefab.gameObject;
            Transform t = null;
            if (_free.TryGetValue(go, out var stack)) while (stack.Count > 0 && t == null) t = stack.Pop();
            if (t == null)
            {
                t = Instantiate(go, transform).transform;
                _prefabOf[t] = go;
            }
            t.gameObject.SetActive(true);
            return t;
        }
        public void Despawn(Transform instance)
        {
            if (instance == null) return;
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
            if (_prefabOf.TryGetValue(instance, out var prefab))
            {
                if (!_free.TryGetValue(prefab, out var stack)) _free[prefab] = stack = new Stack<Transform>();
                stack.Push(instance);
            }
            else Destroy(instance.gameObject);
        }
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        public SpawnPool Get(string name) => TryGetValue(name, out var p) ? p : null;
        public new SpawnPool this[string name]
        {
            get { if (TryGetValue(name, out var p) && p != null) return p; throw new KeyNotFoundException("No pool named " + name); }
            set => base[name] = value;
        }
    }

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}

namespace AudioVisualizer
{
    public class AudioSampler : MonoBehaviour { }

    /// <summary>Raises OnBeat while its AudioSource (on the same object) plays: once at each whole
    /// multiple of BeatInterval seconds of the song's time.</summary>
    public class AudioEventListener : MonoBehaviour
    {
        public float BeatInterval = 0.5f;
        public UnityEvent OnBeat = new UnityEvent();
        AudioSource _source;
        int _lastBeat = -1;

        void Update()
        {
            if (_source == null) _source = GetComponent<AudioSource>();
            if (_source == null || !_source.isPlaying) { _lastBeat = -1; return; }
            int beat = (int)(_source.time / BeatInterval);
            if (beat != _lastBeat) { _lastBeat = beat; OnBeat.Invoke(); }
        }
    }
}

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public int cellIndex;
    }

    /// <summary>A list that asks its delegate for every cell and stacks them under its container, top down.</summary>
    public class EnhancedScroller : MonoBehaviour
    {
        public IEnhancedScrollerDelegate Delegate;
        public RectTransform container;
        public float spacing;
        public float ScrollPosition;
        readonly List<EnhancedScrollerCellView> _cells = new List<EnhancedScrollerCellView>();

        /// <summary>
        /// This always instantiates a fresh copy of the prefab, whereas EnhancedScroller reuses a
        /// recycled cell view of the same identifier when one is free.
        /// </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            var cell = Instantiate(cellPrefab.gameObject, container != null ? container : transform).GetComponent<EnhancedScrollerCellView>();
            return cell;
        }
        /// <summary>
        /// This destroys and rebuilds every cell, whether visible or not, and ignores
        /// scrollPositionFactor. EnhancedScroller creates only the visible cells and uses that
        /// factor to restore the scroll position.
        /// </summary>
        public void ReloadData(float scrollPositionFactor = 0)
        {
            foreach (var c in _cells) if (c != null) Destroy(c.gameObject);
            _cells.Clear();
            if (Delegate == null) return;
            float y = 0;
            int n = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < n; i++)
            {
                var cell = Delegate.GetCellView(this, i, i);
                cell.cellIndex = i;
                float size = Delegate.GetCellViewSize(this, i);
                cell.transform.localPosition = new Vector3(0, -y - size / 2, 0);
                y += size + spacing;
                cell.transform.SetAsLastSibling();
                _cells.Add(cell);
            }
        }
        /// <summary>
        /// This sets ScrollPosition to the index itself and ignores both offsets and the spacing
        /// flag, whereas EnhancedScroller scrolls its content so that cell sits at the given
        /// offsets.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true) => ScrollPosition = dataIndex;
    }
}

/// <summary>The video capture service: records into a file under persistentDataPath and reports it through FileReady.</summary>
public static class Everyplay
{
    public delegate void RecordingStoppedDelegate();
    public delegate void FileReadyDelegate(string path);
    public static event RecordingStoppedDelegate RecordingStopped;
    public static event FileReadyDelegate FileReady;
    static bool _recording, _paused;
    static double _startedAt;
    static string _last;

    public static bool IsRecording() => _recording;
    public static bool IsPaused() => _recording && _paused;
    /// <summary>
    /// This always answers true, whereas Everyplay reports false where recording is not supported.
    /// </summary>
    public static bool IsReadyForRecording() => true;
    public static void StartRecording() { _recording = true; _paused = false; _startedAt = Runtime.Clock; Debug.Log("Everyplay.StartRecording"); }
    public static void PauseRecording() { if (_recording) { _paused = true; Debug.Log("Everyplay.PauseRecording"); } }
    public static void ResumeRecording() { if (_recording) { _paused = false; Debug.Log("Everyplay.ResumeRecording"); } }
    public static void StopRecording()
    {
        if (!_recording) return;
        _recording = _paused = false;
        _last = Path.Combine(Application.persistentDataPath, "recording.mp4");
        // This writes a one-line text file under the .mp4 name, not a video.
        File.WriteAllText(_last, $"recording of {Runtime.Clock - _startedAt:F2} s");
        Debug.Log("Everyplay.StopRecording: " + _last);
        RecordingStopped?.Invoke();
    }
    public static void GetFilepath() { if (_last != null) FileReady?.Invoke(_last); }
    public static void PlayLastRecording() => Debug.Log("Everyplay.PlayLastRecording: " + (_last ?? "none"));
}

/// <summary>The system share sheet: prints what it is asked to share.</summary>
public class NativeShare
{
    string _subject = "", _text = "";
    public NativeShare SetSubject(string subject) { _subject = subject; return this; }
    public NativeShare SetText(string text) { _text = text; return this; }
    public void Share() => Debug.Log($"NativeShare.Share: subject=\"{_subject}\" text=\"{_text}\"");
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }
    public static class NotificationManager
    {
        public static void SendCustom(NotificationParams p) => Debug.Log($"NotificationManager.SendCustom: in {p.Delay.TotalSeconds:F0} s \"{p.Title}\" \"{p.Message}\"");
        public static void CancelAll() => Debug.Log("NotificationManager.CancelAll");
    }
}
