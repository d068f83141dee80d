/*
 * Counts the non-pickup triggers the character's collider overlaps and ends the game when that
 * count is zero or less. Entering a trigger raises the count and, by tag or name, marks the
 * character ready to jump or long tap, or settles a long tap through PlayScene. Leaving lowers it
 * and, while play is running, schedules a check two frames later. Pickup stars and notes are
 * released on contact but never counted.
 */
using System.Collections;
using UnityEngine;
using EazyTools.SoundManager;

public class CharacterPhysics : MonoBehaviour
{
    PlayScene _playScene;
    Character _character;
    CircleCollider2D _circleCollider;
    int _countCollide;
    Coroutine _checkDieCoroutine;

    private static CharacterPhysics _instance;

    #region EVENT MONOBEHAVIOUR

    void Start()
    {
        // The static CheckDieImmediately uses whichever instance started last, and throws before
        // any has started.
        _instance = this;

        _playScene = SingletonMono<PlayScene>.Instance;
        _character = transform.parent.GetComponent<Character>();
        _circleCollider = GetComponent<CircleCollider2D>();
    }
    #endregion
    #region PHYSICS
    public void Reset()
    {
        StopAllCoroutines();
        _countCollide = 0;
    }

    public void ResetFromGameWin()
    {
        StopAllCoroutines();
        // Starts at 1, as if one trigger were already overlapped, so the first exit brings it to
        // 0.
        _countCollide = 1;
    }

    public int GetCountCollide() => _countCollide;

    public void TriggerExitImmediately() => OnTriggerExit2D(null);

    IEnumerator WaitToAccessTriggerImmediate()
    {
        for (int i = 0; i < 2; i++)
            yield return null;
        OnTriggerExit2D(null);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Pickup Point Star")
        {
            collision.GetComponent<PickupPointStar>().Release();
        }
        else if (collision.tag == "Pickup Point Note")
        {
            collision.GetComponent<PickupPointNote>().Release();
        }
        else
        {
            _countCollide++;

            if (collision.name == "Counter Long Tap")
            {
                _playScene.ReleaseLongTap();
                _playScene.SetDoneThisBeat();
                _playScene.IncreaseIndexBeatAfterLongTap();
                _playScene.CalculateLongTap(SingletonMono<PlayScene>.Instance.GetSpawnedPoolElement(collision.gameObject, TypePoolObject.COUNTER_LONG_TAP));
            }
            else if (collision.tag == "Jump Point")
            {
                _character.IsReadyJump = true;
            }
            else if (collision.tag == "Long Tap Node")
            {
                _character.IsReadyLongTap = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other == null)
        {
            // A null collider, from TriggerExitImmediately, lowers the count with no tag handling.
            _countCollide--;
        }
        else
        {
            if (other.tag != "Pickup Point Star" && other.tag != "Pickup Point Note")
            {
                _countCollide--;

                if (other.tag == "Jump Point")
                {
                    _character.IsReadyJump = false;
                }
                else if (other.tag == "Long Tap Node")
                {
                    _character.IsReadyLongTap = false;
                }
            }
        }

        if (_playScene.Status == PlayStatus.PLAY)
        {
            // Only the newest exit's check survives; the two-frame wait lets an enter on a
            // following trigger raise the count before CheckDie reads it.
            if (_checkDieCoroutine != null)
                StopCoroutine(_checkDieCoroutine);
            _checkDieCoroutine = StartCoroutine(WaitToCheckDie());
        }
    }

    IEnumerator WaitToCheckDie()
    {
        for (int i = 0; i < 2; i++)
            yield return null;
        CheckDie();
    }

    void CheckDie()
    {
        if (_countCollide <= 0 && _playScene.Status == PlayStatus.PLAY)
        {
            // Cancels pending checks before GameOver.
            StopAllCoroutines();
            _checkDieCoroutine = null;
            SingletonMono<PlayScene>.Instance.GameOver();
        }
    }

    public static void CheckDieImmediately()
    {
        _instance.CheckDie();
    }

    #endregion
}
