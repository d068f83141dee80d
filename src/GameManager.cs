/*
 * Keeps three persisted countdowns running across scenes. The music-note timer repeats and grants
 * a note each time it reaches zero; the free-spin and free-gift timers run once and mark their
 * reward ready at zero. Init loads each saved cooldown from DataTime, subtracts the seconds
 * elapsed since the saved last time, and starts a one-second coroutine that reports through the
 * public callbacks and writes the remaining seconds back. OnApplicationPause stamps the last times
 * on pause and, on resume, runs the same catch-up so background time counts. The catch-up steps do
 * nothing until DataTutorial.GetFirstGift() returns true.
 */
using System.Collections;
using UnityEngine;
using DataManager;

/// <summary>
/// A single persistent instance owns all the cooldown coroutines; other code reaches it through
/// SingletonMono&lt;GameManager&gt;.Instance.
/// </summary>
public class GameManager : SingletonMono<GameManager>
{
    private void Start()
    {
        // Kept alive across scene loads so the coroutines started on it keep ticking when scenes
        // change.
        DontDestroyOnLoad(gameObject);
        name = "Game Manager";
    }

    /// <summary>
    /// Repeat calls do nothing, because each step checks its own inited flag. That flag is set even
    /// when DataTutorial.GetFirstGift() was false, so a later Init does not retry the catch-up.
    /// </summary>
    public void Init()
    {
        MusicNote_InitCooldown();
        FreeGift_InitCooldown();
        FreeSpin_InitCooldown();
    }

    #region Music Note
    public const int cooldown_required_time = 15;
    public System.Action<float> MusicNote_CallbackUpdate = null;
    public System.Action MusicNote_CallbackReward = null;
    public System.Action MusicNote_CallbackRewardFull = null;
    /// <summary>
    /// Notes earned while away, set by MusicNote_UpdateStatus. Init adds them to
    /// GameValue.MusicNote at once; a resume in the Home or Play scene leaves them for
    /// NoteObject.UpdateStatus.
    /// </summary>
    public int MusicNote_RecoverValue = 0;

    private bool _musicNote_isInited = false;
    private int _musicNote_cooldown = 0;
    private Coroutine _musicNote_cooldownCoroutine = null;

    private void MusicNote_InitCooldown()
    {
        if (!_musicNote_isInited)
        {
            MusicNote_UpdateStatus();

            if (MusicNote_RecoverValue > 0)
            {
                GameValue.MusicNote += MusicNote_RecoverValue;
                MusicNote_RecoverValue = 0;
            }

            _musicNote_isInited = true;
        }
    }
    /// <summary>
    /// Brings the music-note timer up to real time. It reads the saved remaining seconds and the
    /// saved last time, stamps now as the new last time, and turns the elapsed seconds into
    /// recovered notes. The first note needs the stored remainder, and each further note needs a
    /// full 900 seconds.
    /// </summary>
    private void MusicNote_UpdateStatus()
    {
        if (DataTutorial.GetFirstGift())
        {
            _musicNote_cooldown = DataTime.GetMusicNote_Cooldown();
            System.DateTime oldDate = DataTime.GetLastTime();
            System.TimeSpan difference = System.DateTime.Now - oldDate;
            MusicNote_RecoverValue = 0;
            DataTime.SetLastTime(System.DateTime.Now);

            if (_musicNote_cooldown > 0)
            {
                double totalSeconds = difference.TotalSeconds;

                // Example for the else branch: 600 seconds stored and 200 seconds away leaves 400.
                if (totalSeconds >= _musicNote_cooldown)
                {
                    _musicNote_cooldown = 0;
                    MusicNote_RecoverValue += 1;

                    // Example: 600 seconds stored and 2000 seconds away gives 2 notes (at 600 and
                    // 1500 seconds) and leaves 400.
                    totalSeconds -= DataTime.GetMusicNote_Cooldown();

                    // If the time away exactly equals the stored remainder, nothing is left here,
                    // and the check below starts a fresh 900-second period.
                    if (totalSeconds > 0)
                    {
                        MusicNote_RecoverValue += ((int)totalSeconds / 900);
                        // A leftover that is an exact multiple of 900 yields 900 here, never 0.
                        // For example, 1800 seconds left over adds 2 notes and sets the cooldown
                        // to 900.
                        _musicNote_cooldown = 900 - ((int)totalSeconds % 900);
                    }
                }
                else
                {
                    _musicNote_cooldown -= (int)totalSeconds;
                }
            }

            // A cooldown saved as 0 or less skips the catch-up and starts a full 900-second period
            // without recovering any note.
            if (_musicNote_cooldown <= 0)
            {
                _musicNote_cooldown = 900;
            }

            DataTime.SetMusicNote_Cooldown(_musicNote_cooldown);

            // Only one music-note coroutine may run; a second would lower the shared count twice
            // per second.
            if (_musicNote_cooldownCoroutine == null)
            {
                _musicNote_cooldownCoroutine = StartCoroutine(MusicNote_RunCooldown());
            }
        }
    }
    public int MusicNote_GetCooldown()
    {
        return _musicNote_cooldown;
    }
    /// <summary>
    /// Starts ticking if no coroutine is running, without any catch-up against the saved time.
    /// </summary>
    public void MusicNote_UpdateInstant()
    {
        if (_musicNote_cooldownCoroutine == null)
        {
            _musicNote_cooldownCoroutine = StartCoroutine(MusicNote_RunCooldown());
        }
    }
    /// <summary>
    /// Stops ticking and saves a full 900-second countdown, so the next start begins a fresh
    /// period.
    /// </summary>
    public void MusicNote_StopCoroutine()
    {
        if (_musicNote_cooldownCoroutine != null)
        {
            StopCoroutine(_musicNote_cooldownCoroutine);
        }

        _musicNote_cooldownCoroutine = null;

        _musicNote_cooldown = 900;
        DataTime.SetMusicNote_Cooldown(_musicNote_cooldown);
    }
    /// <summary>
    /// Runs until it is stopped. Each second it lowers the count, reports it, and at zero fires the
    /// reward callback and starts another 900-second period. The value is saved every tick so
    /// MusicNote_UpdateStatus can resume from it.
    /// </summary>
    private IEnumerator MusicNote_RunCooldown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            _musicNote_cooldown--;

            if (MusicNote_CallbackUpdate != null)
            {
                MusicNote_CallbackUpdate(_musicNote_cooldown);
            }

            if (_musicNote_cooldown <= 0)
            {
                if (MusicNote_CallbackReward != null)
                {
                    MusicNote_CallbackReward();
                }

                _musicNote_cooldown = 900;
            }

            DataTime.SetMusicNote_Cooldown(_musicNote_cooldown);
        }
    }
    #endregion

    #region Free Spin
    public System.Action<float> FreeSpin_CallbackUpdate = null;
    public System.Action FreeSpin_CallbackDone = null;

    private bool _freeSpin_isInited = false;
    private int _freeSpin_cooldown = 0;
    private Coroutine _freeSpin_cooldownCoroutine = null;

    private void FreeSpin_InitCooldown()
    {
        if (!_freeSpin_isInited)
        {
            FreeSpin_UpdateStatus();

            _freeSpin_isInited = true;
        }
    }
    /// <summary>
    /// Brings the free-spin timer up to real time. If the saved remainder passed while away, the
    /// spin becomes ready and the timer is cleared; otherwise the elapsed seconds are subtracted
    /// and the coroutine resumes. A saved value of 0 or less means the spin is already ready.
    /// Example: 300 seconds saved and 120 seconds away leaves 180.
    /// </summary>
    private void FreeSpin_UpdateStatus()
    {
        if (DataTutorial.GetFirstGift())
        {
            _freeSpin_cooldown = DataTime.GetSpin_Cooldown();
            System.DateTime oldDate = DataTime.GetSpinLastTime();
            System.TimeSpan difference = System.DateTime.Now - oldDate;
            DataTime.SetSpinLastTime(System.DateTime.Now);

            if (_freeSpin_cooldown > 0)
            {
                double totalSeconds = difference.TotalSeconds;

                if (totalSeconds >= _freeSpin_cooldown)
                {
                    FreeSpin.isReady = true;
                    _freeSpin_cooldown = 0;
                    DataTime.SetSpin_Cooldown(_freeSpin_cooldown);
                    DataTime.SetSpin_IsAnnounced(false);

                    // Also saves 0 again and clears the coroutine handle, so
                    // FreeSpin_UpdateInstant can start a new coroutine.
                    FreeSpin_StopCoroutine();

                    if (FreeSpin_CallbackDone != null)
                    {
                        FreeSpin_CallbackDone();
                    }
                }
                else
                {
                    FreeSpin.isReady = false;
                    _freeSpin_cooldown -= (int)totalSeconds;
                    DataTime.SetSpin_Cooldown(_freeSpin_cooldown);

                    if (_freeSpin_cooldownCoroutine == null)
                    {
                        _freeSpin_cooldownCoroutine = StartCoroutine(FreeSpin_RunCooldown());
                    }
                }
            }
            else
            {
                FreeSpin.isReady = true;
                DataTime.SetSpin_IsAnnounced(false);
            }
        }
    }
    public int FreeSpin_GetCooldown()
    {
        return _freeSpin_cooldown;
    }
    /// <summary>
    /// Starts a full countdown of Constants.FreeSpin_MinuteCountdown_Max minutes only when the
    /// previous one has ended. A countdown still running is resumed, not reset.
    /// </summary>
    public void FreeSpin_UpdateInstant(int valueAdded)
    {
        if (_freeSpin_cooldown <= 0)
        {
            _freeSpin_cooldown = Constants.FreeSpin_MinuteCountdown_Max * 60;
            DataTime.SetSpin_Cooldown(_freeSpin_cooldown);
        }

        if (_freeSpin_cooldownCoroutine == null)
        {
            _freeSpin_cooldownCoroutine = StartCoroutine(FreeSpin_RunCooldown());
        }
    }
    /// <summary>
    /// Unlike the music-note version, stopping sets the countdown to 0, which FreeSpin_UpdateStatus
    /// treats as ready.
    /// </summary>
    public void FreeSpin_StopCoroutine()
    {
        if (_freeSpin_cooldownCoroutine != null)
        {
            StopCoroutine(_freeSpin_cooldownCoroutine);
        }

        _freeSpin_cooldownCoroutine = null;

        _freeSpin_cooldown = 0;
        DataTime.SetSpin_Cooldown(_freeSpin_cooldown);
    }
    /// <summary>
    /// Ticks once per second until zero, then ends.
    /// </summary>
    private IEnumerator FreeSpin_RunCooldown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            _freeSpin_cooldown--;

            if (FreeSpin_CallbackUpdate != null)
            {
                FreeSpin_CallbackUpdate(_freeSpin_cooldown);
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
            {
                // With no update listener and the Home scene active,
                // FreeSpin.Instance.SetupCallback is called instead, so that tick's value reaches
                // no listener.
                FreeSpin.Instance.SetupCallback();
            }

            if (_freeSpin_cooldown <= 0)
            {
                FreeSpin.isReady = true;
                // Here the announced flag is cleared on FreeSpin directly, whereas
                // FreeSpin_UpdateStatus clears it through DataTime.SetSpin_IsAnnounced.
                FreeSpin.isAnnouncedFreeSpin = false;

                FreeSpin_StopCoroutine();

                if (FreeSpin_CallbackDone != null)
                {
                    FreeSpin_CallbackDone();
                }

                // The break skips the save below, because FreeSpin_StopCoroutine has already
                // stored 0.
                break;
            }

            DataTime.SetSpin_Cooldown(_freeSpin_cooldown);
        }
    }
    #endregion

    #region Free Gift
    public System.Action<float> FreeGift_CallbackUpdate = null;
    public System.Action FreeGift_CallbackDone = null;

    private bool _freeGift_isInited = false;
    private int _freeGift_cooldown = 0;
    private Coroutine _freeGift_cooldownCoroutine = null;

    private void FreeGift_InitCooldown()
    {
        if (!_freeGift_isInited)
        {
            FreeGift_UpdateStatus();

            _freeGift_isInited = true;
        }
    }
    /// <summary>
    /// Same catch-up as FreeSpin_UpdateStatus, applied to the gift timer, but with no announced
    /// flag to reset.
    /// </summary>
    private void FreeGift_UpdateStatus()
    {
        if (DataTutorial.GetFirstGift())
        {
            _freeGift_cooldown = DataTime.GetGift_Cooldown();
            System.DateTime oldDate = DataTime.GetGiftLastTime();
            System.TimeSpan difference = System.DateTime.Now - oldDate;
            DataTime.SetGiftLastTime(System.DateTime.Now);

            if (_freeGift_cooldown > 0)
            {
                double totalSeconds = difference.TotalSeconds;

                if (totalSeconds >= _freeGift_cooldown)
                {
                    FreeGift.isReady = true;
                    _freeGift_cooldown = 0;
                    DataTime.SetGift_Cooldown(_freeGift_cooldown);

                    FreeGift_StopCoroutine();

                    if (FreeGift_CallbackDone != null)
                    {
                        FreeGift_CallbackDone();
                    }
                }
                else
                {
                    FreeGift.isReady = false;
                    _freeGift_cooldown -= (int)totalSeconds;
                    DataTime.SetGift_Cooldown(_freeGift_cooldown);

                    if (_freeGift_cooldownCoroutine == null)
                    {
                        _freeGift_cooldownCoroutine = StartCoroutine(FreeGift_RunCooldown());
                    }
                }
            }
            else
            {
                FreeGift.isReady = true;
            }
        }
    }
    public int FreeGift_GetCooldown()
    {
        return _freeGift_cooldown;
    }
    /// <summary>
    /// Same rule as FreeSpin_UpdateInstant, using Constants.FreeGift_MinuteCountdown_Max minutes.
    /// </summary>
    public void FreeGift_UpdateInstant(int valueAdded)
    {
        if (_freeGift_cooldown <= 0)
        {
            _freeGift_cooldown = Constants.FreeGift_MinuteCountdown_Max * 60;
            DataTime.SetGift_Cooldown(_freeGift_cooldown);
        }

        if (_freeGift_cooldownCoroutine == null)
        {
            _freeGift_cooldownCoroutine = StartCoroutine(FreeGift_RunCooldown());
        }
    }
    public void FreeGift_StopCoroutine()
    {
        if (_freeGift_cooldownCoroutine != null)
        {
            StopCoroutine(_freeGift_cooldownCoroutine);
        }

        _freeGift_cooldownCoroutine = null;

        _freeGift_cooldown = 0;
        DataTime.SetGift_Cooldown(_freeGift_cooldown);
    }
    /// <summary>
    /// Ticks once per second until zero. At zero it marks the gift ready, saves 0 through
    /// FreeGift_StopCoroutine and leaves before the per-tick save.
    /// </summary>
    private IEnumerator FreeGift_RunCooldown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            _freeGift_cooldown--;

            if (FreeGift_CallbackUpdate != null)
            {
                FreeGift_CallbackUpdate(_freeGift_cooldown);
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Home"))
            {
                // With no update listener and the Home scene active,
                // FreeGift.Instance.SetupDelegate is called instead of reporting the tick.
                FreeGift.Instance.SetupDelegate();
            }

            if (_freeGift_cooldown <= 0)
            {
                FreeGift.isReady = true;

                FreeGift_StopCoroutine();

                if (FreeGift_CallbackDone != null)
                {
                    FreeGift_CallbackDone();
                }

                break;
            }

            DataTime.SetGift_Cooldown(_freeGift_cooldown);
        }
    }
    #endregion

    #region Notification
    /// <summary>
    /// Set when the music-note notification is scheduled on pause and cleared on resume, so at most
    /// one is scheduled per pause.
    /// </summary>
    private bool _isPushMusicNote = false;
    /// <summary>
    /// Cleared on every pause, so the day-old sync check runs once per resume.
    /// </summary>
    private bool _isSyncData = false;
    #endregion

    /// <summary>
    /// On pause, stamps all three last times so that resume measures only the time spent away, and
    /// schedules a notification due when the current music-note period ends. On resume, cancels
    /// pending notifications and runs the catch-up for each timer still counting down.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            _isSyncData = false;

            DataTime.SetLastTime(System.DateTime.Now);
            DataTime.SetSpinLastTime(System.DateTime.Now);
            DataTime.SetGiftLastTime(System.DateTime.Now);

            if (_musicNote_isInited && _musicNote_cooldown > 0 && !_isPushMusicNote)
            {
                _isPushMusicNote = true;
                // The notification delay is the remaining music-note seconds.
                LocalNotification.PushLocal($"{EmojiList.WrappedGift} It's Time {EmojiList.WrappedGift}", "Music Note are full, Tap Here to enjoy the Music World!", _musicNote_cooldown);
            }

            if (_freeSpin_isInited && _freeSpin_cooldown > 0)
            {

            }

            if (_freeGift_isInited && _freeGift_cooldown > 0)
            {

            }
        }
        else
        {
            LocalNotification.Cancel();

            _isPushMusicNote = false;

            if (DataTutorial.GetFirstGift())
            {
                if (!_isSyncData)
                {
                    _isSyncData = true;
                    // This check must run before MusicNote_UpdateStatus below, which overwrites
                    // the last time with now. A gap of at least one day since the stamped time
                    // calls SyncManager.Get(false), except in the Loading scene.
                    if ((System.DateTime.Now - DataTime.GetLastTime()).TotalDays >= 1)
                    {
                        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Loading")
                        {
                            SyncManager.Get(false);
                        }
                    }
                }

                if (_musicNote_isInited && _musicNote_cooldown > 0)
                {
                    MusicNote_UpdateStatus();
                
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Play")
                    {
                        // In Home or Play, NoteObject.UpdateStatus is called, and
                        // MusicNote_RecoverValue is not added to GameValue.MusicNote here.
                        SingletonMono<NoteObject>.Instance.UpdateStatus();
                    }
                    else if (MusicNote_RecoverValue > 0)
                    {
                        GameValue.MusicNote += MusicNote_RecoverValue;
                        MusicNote_RecoverValue = 0;
                    }
                }

                // A timer at 0 is already ready and needs no catch-up.
                if (_freeSpin_isInited && _freeSpin_cooldown > 0)
                {
                    FreeSpin_UpdateStatus();
                }

                if (_freeGift_isInited && _freeGift_cooldown > 0)
                {
                    FreeGift_UpdateStatus();
                }
            }
        }
    }
}
