/*
 * Plays one music track through the AudioSource this object requires, and the object survives
 * scene loads. Play and PlayAt clear the beat listeners and apply the music setting as volume 1 or
 * 0. Play can also schedule a finish callback by coroutine. The fade coroutines change the volume
 * every 0.1 seconds. Stop and StopWithEffect cancel every coroutine running on this object, which
 * ends any fade and any pending finish callback. The playback time at the moment of stopping is
 * kept for GetLastCurrentTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using System;
using AudioVisualizer;
[RequireComponent (typeof(AudioSource))]
public class SongManager : SingletonMono<SongManager> {
	public AudioSampler sampler;		
	public AudioEventListener listener;	
	public AudioSource source;			
	/// <summary>
	/// Set by Play and cleared by Stop and DestroyAllListeners. RunCallbackFinish reads it only
	/// when its wait ends, so clearing it cancels the call even while that coroutine is still
	/// waiting.
	/// </summary>
	Action _callbackWhenFinish;
	Coroutine _runCallbackFinish;
	/// <summary>
	/// Playback position captured by Stop and StopWithEffect before the source stops. Play and
	/// PlayAt reset it to 0.
	/// </summary>
	float _lastCurrentTime;

	void Start () {
		DontDestroyOnLoad (gameObject); 
	}

	public void Play (AudioClip clip, UnityAction callbackOnBeat = null, bool isLoop = false, Action callbackWhenFinish = null) {
		if (source.isPlaying) {
			source.Stop ();
		}
		_lastCurrentTime = 0;
		source.clip = clip;
		source.time = 0;
		source.Play ();
		if (GameValue.SettingMusicAvailable) {
			source.volume = 1;
		} else {
			source.volume = 0;
		}
		// Removes the beat handlers of any earlier track before the new one is attached, so only
		// callbackOnBeat receives beats.
		listener.OnBeat.RemoveAllListeners ();
		if (callbackOnBeat != null) {
			listener.OnBeat.AddListener (callbackOnBeat);
		}
		source.loop = isLoop;
		// Only one finish timer runs at a time, because the previous one is stopped first. When no
		// new callback is given, no timer remains.
		if (_runCallbackFinish != null) {
			StopCoroutine (_runCallbackFinish);
		}
		if (callbackWhenFinish != null) {
			_callbackWhenFinish = callbackWhenFinish;
			_runCallbackFinish = StartCoroutine (RunCallbackFinish (clip.length));
		}
	}
	public void PlayAt (AudioClip clip, bool isLoop, float startAt) {
		if (source.isPlaying) {
			source.Stop ();
		}
		_lastCurrentTime = 0;
		source.clip = clip;
		source.time = startAt;
		source.Play ();
		if (GameValue.SettingMusicAvailable) {
			source.volume = 1;
		} else {
			source.volume = 0;
		}
		listener.OnBeat.RemoveAllListeners ();
		source.loop = isLoop;
	}
	IEnumerator RunCallbackFinish (float duration) {
		// Waits the clip length plus one second, so a 3.5-second clip calls back after 4.5
		// seconds. The wait uses scaled game time and does not check the source, so pausing the
		// source does not delay the callback.
		yield return new WaitForSeconds (duration + 1f);
		if (_callbackWhenFinish != null) {
			_callbackWhenFinish ();
		}
	}
	public void Replay (bool isLoop, float playAt, bool hasEffect, float effectValue = 2f) {
		Stop ();
		source.loop = isLoop;
		source.time = playAt;
		// Stop has just cancelled all coroutines, so the fade started here is the only one
		// running. With hasEffect false and music off, the volume stays as it was.
		if (hasEffect) {
			source.volume = 0;
			StartCoroutine (increaseVolume (effectValue));
		} else {
			if (GameValue.SettingMusicAvailable) {
				source.volume = 1;
			}
		}
		source.Play ();
	}
	public void increaseVolumeTo (float volume, float duration, Action callback = null) {
		StartCoroutine (increaseVolume (volume, duration, callback));
	}
	IEnumerator increaseVolume (float volume, float duration, Action callack = null) {
		if (GameValue.SettingMusicAvailable) {
			// The step is sized per 0.1-second tick so that a full rise from 0 to 1 takes about
			// duration seconds. A duration of 2 gives 0.05 per tick, which is 20 ticks from
			// silence. The loop ends only when the volume reaches the target.
			float v = 0.1f / duration;
			while (true) {
				source.volume += v;
				if (source.volume >= volume) {
					source.volume = volume;
					if (callack != null) {
						callack ();
					}
					break;
				}
				yield return new WaitForSeconds (0.1f);
			}
		} else {
			yield return new WaitForSeconds (duration);
			if (callack != null) {
				callack ();
			}
		}
		yield return null;
	}
	IEnumerator increaseVolume (float duration) {
		if (GameValue.SettingMusicAvailable) {
			float v = 0.1f / duration;
			while (true) {
				source.volume += v;
				if (source.volume >= 1) {
					source.volume = 1;
					break;
				}
				yield return new WaitForSeconds (0.1f);
			}
		} else {
			yield return new WaitForSeconds (duration);
		}
		yield return null;
	}
	IEnumerator decreaseVolume (float duration, Action callback = null) {
		if (GameValue.SettingMusicAvailable) {
			// Fades out by 0.1/duration per tick, then stops the source and runs the callback.
			// From full volume with a duration of 1, this takes 10 ticks.
			float v = 0.1f / duration;
			while (true) {
				source.volume -= v;
				if (source.volume <= 0) {
					source.volume = 0;
					if (source.isPlaying) {
						source.Stop ();
					}
					if (callback != null) {
						callback ();
					}
					break;
				}
				yield return new WaitForSeconds (0.1f);
			}
		} else {
			yield return new WaitForSeconds (duration);
			if (source.isPlaying) {
				source.Stop ();
			}
			if (callback != null) {
				callback ();
			}
		}
		yield return null;
	}
	IEnumerator decreaseVolume (float volume, float duration, Action callback = null) {
		if (GameValue.SettingMusicAvailable) {
			float v = 0.1f / duration;
			while (true) {
				source.volume -= v;
				if (source.volume <= volume) {
					source.volume = volume;
					if (callback != null) {
						callback ();
					}
					break;
				}
				yield return new WaitForSeconds (0.1f);
			}
		} else {
			yield return new WaitForSeconds (duration);
			if (callback != null) {
				callback ();
			}
		}
		yield return null;
	}
	public void decreaseVolumeTo (float volume, float duration, Action callback = null) {
		StartCoroutine (decreaseVolume (volume, duration, callback));
	}
	/// <summary>
	/// The parameter is an int, so only whole volumes such as 0 or 1 can be set through this
	/// method.
	/// </summary>
	public void SetVolume (int value) {
		source.volume = value;
	} 
	public void AddListener (UnityAction callbackOnBeat) {
		listener.OnBeat.AddListener (callbackOnBeat);
	}
	public void DestroyAllListeners () {
		listener.OnBeat.RemoveAllListeners ();
		_callbackWhenFinish = null;
	}
	public void Stop () {
		// Ends any fade and the finish timer. The position is saved before the source stops so
		// that it can be read afterwards.
		StopAllCoroutines ();
		_lastCurrentTime = source.time;
		_callbackWhenFinish = null;
		if (source.isPlaying) {
			source.Stop ();
		}
	}
	public void StopWithEffect (float duration, Action finishCallback = null) {
		// _callbackWhenFinish is not cleared here. The timer coroutine that would call it is
		// cancelled, though, so it does not fire.
		StopAllCoroutines ();
		_lastCurrentTime = source.time;
		StartCoroutine (decreaseVolume (duration, finishCallback));
	}
	public void Pause () {
		if (source.isPlaying) {
			source.Pause ();
		}
	}
	public void Resume () {
		if (!source.isPlaying) {
			source.UnPause ();
		}
	}
	/// <summary>
	/// Reads the length from GameValue.CurrentClip, not from the clip loaded into the source.
	/// </summary>
	public float GetDuration () {
		return GameValue.CurrentClip.length;
	}
	public float GetLastCurrentTime () {
		return _lastCurrentTime;
	}
	public float GetSourceTime () {
		return source.time;
	}
}
