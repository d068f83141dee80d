/*
 * Wraps the Everyplay recorder with a little state, on an object that survives scene loads. Record
 * clears both flags and starts recording when possible. StopRecord remembers whether the clip is
 * to be discarded and requests the file path, which arrives later through FileReady. When
 * Everyplay reports that recording stopped, isFinishSaved is set unless the clip was marked for
 * discarding.
 */
using UnityEngine;

public class VideoRecorder : SingletonMono<VideoRecorder> {
	public bool isFinishSaved = false;				// indicate current saving step
	public bool hasRecordVideo = false;				// indicate current record step
	public string FilePath = string.Empty;			// indicating a link to the recorded video file.
	bool _lastDeleteState = false;					// whether the last recording was discarded

	void Start () {
		Everyplay.RecordingStopped += HandleSessionComplete;
        Everyplay.FileReady += Everyplay_FileReady;
        DontDestroyOnLoad (gameObject); 
	}

    private void Everyplay_FileReady(string filepath)
    {
        FilePath = filepath;
    }

    public bool isRunning {
		get {
			return Everyplay.IsRecording ();
		}
	}
	public void Record () {
		// The flags are cleared even when recording cannot start, so callers do not see a video
		// from an earlier session.
		isFinishSaved = hasRecordVideo = false;
		if (!Everyplay.IsRecording () && Everyplay.IsReadyForRecording()) {
			Debug.Log ("VideoRecorder: Start Record");
			Everyplay.StartRecording ();
		}
	}
	public void StopRecord (bool deleteVideo) {
		if (!isRunning && !Everyplay.IsRecording ()) {
			return;
		}
		isFinishSaved = false;
		// Stored before stopping, so the value is in place when the stop event reaches
		// HandleSessionComplete.
		_lastDeleteState = deleteVideo;
		Everyplay.StopRecording ();
		if (!deleteVideo) {
			hasRecordVideo = true;
		}
		// The path is not returned here. FilePath is set later, when FileReady fires.
		Everyplay.GetFilepath ();
	}
    public void PauseRecord()
    {
        Debug.Log("VideoRecorder: Everyplay -> Pause");
        if (Everyplay.IsRecording())
        {
            Everyplay.PauseRecording();
        }
    }
    public void ResumeRecord()
    {
        Debug.Log("VideoRecorder: Everyplay -> Resume");
        if (Everyplay.IsPaused())
        {
            Everyplay.ResumeRecording();
        }
    }
    public bool IsPause()
    {
        return Everyplay.IsPaused();
    }
	public void ViewRecord () {		
		Everyplay.PlayLastRecording ();
    }
	public void PauseAndResumeRecord (bool isPause = false) {
		if (!Everyplay.IsRecording () && !Everyplay.IsRecording ()) {
			return;
		}
		if (isPause) {
			Everyplay.PauseRecording ();
		} else {
			Everyplay.ResumeRecording ();
		}
	}
	public void HandleSessionComplete () {
		// A discarded recording leaves isFinishSaved false, so callers wait in vain rather than
		// offer it.
		if (!_lastDeleteState) {
			isFinishSaved = true;
			Debug.Log ("VideoRecorder: Video is Recorded Succeed");
		}
	}
}
