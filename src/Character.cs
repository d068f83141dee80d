/*
 * Drives one playable character's visuals: scale pops for jumps and long-tap holds, trail and
 * particle toggling, death and win sequences, and shop-screen particle placement. Reset returns it
 * to a neutral state and resets the collision count in CharacterPhysics. The jump methods chain
 * LeanTween scale tweens whose completions re-enable the trail and animator and step the camera
 * through CameraPlay, and win completion is counted through CountWinAnimation. The play scene,
 * camera and background are cached only when the active scene is named Play, so the jump, death
 * and note-effect paths need that scene.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EazyTools.SoundManager;

public class Character : MonoBehaviour
{
    public int ID { get; set; }
    public CharacterPhysics physics;
    public GameObject shadow;
    public GameObject shape;
    public GameObject[] moveFx;
    public TrailRenderer trail;
    public bool IsReadyJump { get; set; }
    public bool IsReadyLongTap { get; set; }
    public bool IsOnLongTap { get; set; }
    public bool IsOnAnimation { get; set; }
    PlayScene _playScene;
    CameraPlay _cameraPlay;
    BackgroundPlay _background;
    Vector3 _tempLocalScale;
    Animator _shapeAnimator;
    Animator _mainAnimator;
    Action _callbackWinFinish;
    int _countWinAnimation;

    GameObject _cow_trail;
    int _count_cow_trail;

    private const float JUMP_SCALE = 3f;

    #region EVENT MONOBEHAVIOUR

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Play")
        {
            _playScene = SingletonMono<PlayScene>.Instance;
            _cameraPlay = Camera.main.GetComponent<CameraPlay>();
            _background = SingletonMono<BackgroundPlay>.Instance;
        }
        // Captures the shape's authored scale; Jump and JumpRelease tween back to it, and Reset
        // restores it only after this has run, since the field is zero before Start.
        _tempLocalScale = shape.transform.localScale;
        _shapeAnimator = shape.GetComponent<Animator>();
        _mainAnimator = GetComponent<Animator>();
    }
    #endregion
    /// <summary>
    /// fromGameWin selects ResetFromGameWin, which starts the physics collision count at 1 instead
    /// of 0.
    /// </summary>
    public void Reset(bool fromGameWin)
    {
        if (!fromGameWin)
        {
            physics.Reset();
        }
        else
        {
            physics.ResetFromGameWin();
        }
        // Uniform scale comes from PlayScene's per-character table indexed by
        // PlayCompleteBar.CharacterID, not by this character's ID.
        transform.localScale = Vector3.one * SingletonMono<PlayScene>.Instance.CharacterScale[PlayCompleteBar.CharacterID];

        // Rewinds the root animator to the first frame of Default before disabling it, so the pose
        // left on screen is the default one.
        GetComponent<Animator>().Play("Default", 0, 0f);
        GetComponent<Animator>().enabled = false;

        if (_tempLocalScale != Vector3.zero)
        {
            shape.transform.localScale = _tempLocalScale;
        }
        shape.GetComponent<Animator>().enabled = false;
        IsReadyJump = false;
        IsReadyLongTap = false;
        IsOnLongTap = false;
        IsOnAnimation = false;

        _countWinAnimation = 0;
        trail.gameObject.SetActive(false);
        trail.Clear();
    }
    public void EnableTrail()
    {
        trail.gameObject.SetActive(true);
    }
    public void EnableMoveFx(bool scaleParticle = false)
    {
        foreach (var fx in moveFx)
        {
            fx.SetActive(true);

            // The factor multiplies the current scale, so it compounds if this is called more than
            // once with true.
            if (scaleParticle)
            {
                fx.transform.localScale *= 0.41089f;
            }

            if (SceneManager.GetActiveScene().name == "Shop Character")
            {
                fx.GetComponent<Renderer>().sortingLayerName = "Character";
                fx.GetComponent<Renderer>().sortingOrder = 2;

                // Stops the lane loop left by an earlier call, so two loops don't drive the same
                // particle object.
                if (_cow_trail != null)
                {
                    if (LeanTween.isTweening(_cow_trail))
                    {
                        LeanTween.cancel(_cow_trail);
                        _cow_trail = null;
                    }
                }

                if (ID == 5 || ID == 8 || ID == 10)
                {
                    fx.transform.localPosition = new Vector3(0, 854.6f, 0);
                }
                else if (ID == 6)
                {
                    _cow_trail = fx;
                    _cow_trail.transform.localScale *= 0.5f;
                    ShopCharacter_Cow_Trail(fx);


                }
                else if (ID == 12)
                {
                    fx.transform.localPosition = new Vector3(0, 893.3f, 0);
                    fx.transform.localScale = new Vector3(1.253863f, 9.048978f, 6.096909f);
                }
            }
        }
    }

    /// <summary>
    /// Recursive loop: places the object at y -301 in one of three lanes, x -160.2, 0 or 160.2,
    /// picked by _count_cow_trail as it wraps 0, 1, 2, 0. After a 1 s delay it rises to y 962.3
    /// over 5 s and calls itself for the next lane; the counter is a field, so it carries on across
    /// restarts.
    /// </summary>
    void ShopCharacter_Cow_Trail(GameObject cow)
    {
        float x = 0f;
        if (_count_cow_trail == 0)
        {
            x = -160.2f;
        }
        else if (_count_cow_trail == 1)
        {
            x = 0f;
        }
        else
        {
            x = 160.2f;
        }
        _count_cow_trail++;
        if (_count_cow_trail == 3)
        {
            _count_cow_trail = 0;
        }
        cow.transform.localPosition = new Vector3(x, -301f, 0);
        LeanTween.moveLocalY(cow.gameObject, 962.3f, 5f).setOnComplete(() =>
        {
            ShopCharacter_Cow_Trail(cow);
        }).delay = 1f;
    }

    public void DisableMoveFx()
    {
        foreach (var fx in moveFx)
        {
            fx.SetActive(false);
        }
    }
    public void EnableAnimator()
    {
        // ID 0 keeps its animator on a child of shape; other IDs may have none, hence the null
        // check.
        if (ID != 0)
        {
            if (shape.GetComponent<Animator>() != null)
                shape.GetComponent<Animator>().enabled = true;
        }
        else
        {
            shape.GetComponentInChildren<Animator>().enabled = true;
        }
        if (SceneManager.GetActiveScene().name == "Play")
        {
            foreach (var fx in moveFx)
            {
                fx.SetActive(true);
            }
        }
    }
    public void DisableAnimator()
    {
        if (ID != 0)
        {
            if (shape.GetComponent<Animator>() != null)
                shape.GetComponent<Animator>().enabled = false;
        }
        else
        {
            shape.GetComponentInChildren<Animator>().enabled = false;
        }
        if (SceneManager.GetActiveScene().name == "Play")
        {
            foreach (var fx in moveFx)
            {
                fx.SetActive(false);
            }
        }
    }
    #region ANIMATION
    public void DieAnimation(Action callback)
    {
        // Sequence: 1 s wait, then a 0.3 s looping spin and a 0.5 s shrink to zero. When the
        // shrink completes, the spin is cancelled and the explosion, vibration and shake fire, and
        // 1 s later the object is hidden and callback runs.
        StartCoroutine(MonoHelper.DoSomething(1f, () =>
        {
            SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Character_Dead);
            LeanTween.rotateZ(gameObject, transform.localEulerAngles.z - 720f, 0.3f).setLoopClamp();
            LeanTween.scale(gameObject, Vector3.zero, 0.5f).setOnComplete(() =>
            {
                LeanTween.cancel(gameObject);

                GameObject explosion = Instantiate(Resources.Load<GameObject>("Prefabs/Character Effect/FX_destroy"));
                explosion.transform.SetParent(SingletonMono<PlayScene>.Instance.canvasCharacter.transform);
                explosion.transform.localPosition = transform.localPosition;
                explosion.transform.localScale = Vector3.one * 11.54701f;

                if (GameValue.SettingVibrationAvailable)
                    Handheld.Vibrate();

                _playScene.canvasGameplay.GetComponent<CameraShake>().Active(0.5f, 1f);

                // Scheduled on PlayScene because this object is deactivated a second later, which
                // would stop coroutines run on it.
                SingletonMono<PlayScene>.Instance.StartCoroutine(MonoHelper.DoSomething(7f, () => Destroy(explosion)));

                StartCoroutine(MonoHelper.DoSomething(1f, () =>
                {
                    gameObject.SetActive(false);
                    callback?.Invoke();
                }));

            });
        }));
    }

    public void WinAnimation(Action winFinishAnimation)
    {
        // Held until CountWinAnimation sees its third call.
        _callbackWinFinish = winFinishAnimation;

        _mainAnimator.enabled = true;
        _mainAnimator.Play("Character Win", 0, 0f);
        trail.Clear();
        trail.gameObject.SetActive(false);

        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Character_Win);
    }
    #endregion
    #region EVENT ANIMATION
    public void JumpSound()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Character_Jump);
    }

    /// <summary>
    /// Each call adds one; only the third call after Reset rewinds and disables the animator and
    /// runs the stored win callback, and later calls do nothing more.
    /// </summary>
    public void CountWinAnimation()
    {
        _countWinAnimation++;

        if (_countWinAnimation == 3)
        {
            _mainAnimator.Play("Default", 0, 0f);
            _mainAnimator.enabled = false;
            _callbackWinFinish?.Invoke();
        }
    }

    public void ShowMusicNoteWinEffect()
    {
        GameObject newNote = Instantiate(_playScene.preSfxMusicNoteWin);
        newNote.transform.SetParent(_playScene.canvasUI.transform);
        // As first sibling it draws under the canvas's other children.
        newNote.transform.SetAsFirstSibling();
        // Character world position minus the camera's x and y, with z 0, places the note at the
        // character's spot relative to the camera on the UI canvas.
        newNote.transform.position = new Vector3(transform.position.x, transform.position.y, 0f) - new Vector3(PlayScene.MainCamera.transform.position.x, PlayScene.MainCamera.transform.position.y, 0f);
        newNote.transform.localScale = Vector3.one;
        newNote.transform.localEulerAngles = Vector3.zero;
    }
    #endregion
    #region CONTROL
    public void Jump()
    {
        trail.Clear();
        // The shape animator stays off during the pop so it can't override the scaled transform;
        // it is turned back on once the shape has returned.
        _shapeAnimator.enabled = false;
        shape.transform.localScale = Vector3.one;

        _background.ChangeColor();
        // Timeline: 0.2 s grow to 3x, held until 0.35 s, then a 0.2 s shrink, so the camera step
        // and SetDoneThisBeat happen about 0.55 s after the call.
        LeanTween.scale(shape, _tempLocalScale * JUMP_SCALE, 0.2f);
        StartCoroutine(MonoHelper.DoSomething(0.35f, () =>
        {
            trail.gameObject.SetActive(false);
            LeanTween.scale(shape, _tempLocalScale, 0.2f).setOnComplete(() =>
            {
                trail.gameObject.SetActive(true);
                trail.Clear();
                _shapeAnimator.enabled = true;
                _cameraPlay.Zoom();

                _playScene.SetDoneThisBeat();
            });
        }));
    }
    /// <summary>
    /// Grows the shape and leaves it large, with effects and trail hidden, and sends the camera to
    /// its farthest step; JumpRelease undoes this.
    /// </summary>
    public void JumpHold()
    {
        trail.Clear();
        foreach (var fx in moveFx)
        {
            fx.SetActive(false);
        }
        _shapeAnimator.enabled = false;
        shape.transform.localScale = Vector3.one;
        LeanTween.scale(shape, _tempLocalScale * JUMP_SCALE, 0.2f).setOnComplete(() =>
        {
            trail.gameObject.SetActive(false);
        });

        _cameraPlay.ZoomOut();
    }
    public void JumpRelease(bool zoomInAvailable, Action callbackFinishTween = null)
    {
        // Stays true only while the shrink tween runs.
        IsOnAnimation = true;
        _background.ChangeColor();
        LeanTween.scale(shape, _tempLocalScale, 0.2f).setOnComplete(() =>
        {
            IsOnAnimation = false;
            trail.gameObject.SetActive(true);
            trail.Clear();
            foreach (var fx in moveFx)
            {
                // Cleared before reactivation so particles left from before the hold don't
                // reappear.
                fx.GetComponent<ParticleSystem>().Clear();
                fx.SetActive(true);
            }
            _shapeAnimator.enabled = true;

            // Runs before the optional ZoomIn, which sends the camera back to Z -1802.
            callbackFinishTween?.Invoke();

            if (zoomInAvailable)
                _cameraPlay.ZoomIn();
        });
    }
    #endregion
}
