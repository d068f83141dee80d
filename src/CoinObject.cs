/*
 * Animates the on-screen coin total toward GameValue.Coin whenever coins change. UpdateValue
 * pulses the text with a scale tween, spawns a "Coin Plus" popup showing the change, and starts
 * the counting coroutine or, if one is already running, sets _isScoreUpdated so it re-aims at the
 * new total. runScore counts from the number currently shown, so GameValue.Coin must already hold
 * the new total when UpdateValue is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinObject : SingletonMono<CoinObject> {
    bool _isScoreRunning = false;
    bool _isScoreUpdated = false;
    public  Text coinTxt;
    public static bool IgnoreSoundOneTime = false;

    void Start()
    {
        coinTxt = GetComponentInChildren<Text>();
        coinTxt.text = GameValue.Coin.ToString();
    }

    public void UpdateValue(int value)
    {
        if (LeanTween.isTweening(coinTxt.gameObject))
            LeanTween.cancel(coinTxt.gameObject);
        // Grows the text to 1.2 times its rest scale over 0.25s, then the delayed tween returns it
        // to rest.
        LeanTween.scale(coinTxt.gameObject, Vector3.one * 0.6121861f * 1.2f, 0.25f);
        LeanTween.scale(coinTxt.gameObject, Vector3.one * 0.6121861f, 0.25f).delay = 0.25f;

        // Only one counting coroutine runs at a time; later calls just flag a retarget.
        if (!_isScoreRunning)
            StartCoroutine(runScore());
        else
            _isScoreUpdated = true;
        GameObject plus_obj = Instantiate(Resources.Load<GameObject>("Prefabs/Common Objects/Coin Plus"));
        plus_obj.transform.SetParent(this.transform);
        plus_obj.transform.localScale = Vector3.one;
        plus_obj.transform.localPosition = Vector3.zero;
        plus_obj.transform.localEulerAngles = Vector3.zero;
        plus_obj.GetComponent<PlusCoin>().UpdateValue(value);
    }

    IEnumerator runScore()
    {
        _isScoreRunning = true;
        // Counting starts from the displayed figure, not a stored value, so a retarget mid-count
        // carries on from where the text is.
        float temp = float.Parse(coinTxt.text);

        if (temp < GameValue.Coin)
        {
            if (!IgnoreSoundOneTime)
            {
                 EazyTools.SoundManager.SoundManager.PlaySound( SingletonMono<Sounds>.Instance.Coin_Up);
           
            }
            else
            {
                IgnoreSoundOneTime = false;
            }
            // Each frame adds one twentieth of the gap: shown 100, total 300 gives a step of 10,
            // reaching 300 in 20 frames.
            float increase_step = (GameValue.Coin - temp) * 50f / 1000f;
            while (true)
            {
                if (_isScoreUpdated)
                {
                    _isScoreUpdated = false;
                    // Recomputed from the current count, so a new total is reached in about 20
                    // more frames.
                    increase_step = (GameValue.Coin - temp) * 50f / 1000f;
                }
                  
                temp += increase_step;
                
                coinTxt.text = temp.ToString("N0");

                if (temp >= GameValue.Coin)
                {
                    // Overshoot from the fixed step is replaced by the exact total.
                    coinTxt.text = GameValue.Coin.ToString("N0");
                    break;
                }
                yield return null;
            }
        }
        else if (temp > GameValue.Coin)
        {
          
            if (!IgnoreSoundOneTime)
            {
                EazyTools.SoundManager.SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Coin_Down);
            }
            else
            {
                IgnoreSoundOneTime = false;
            }
            float increase_step = (GameValue.Coin - temp) * 50f / 1000f;
            while (true)
            {
                if (_isScoreUpdated)
                {
                    _isScoreUpdated = false;
                    increase_step = (GameValue.Coin - temp) * 50f / 1000f;
                }

                temp += increase_step;


                coinTxt.text = temp.ToString("N0");

                if (temp <= GameValue.Coin)
                {
                    coinTxt.text = GameValue.Coin.ToString("N0");
                    break;
                }
                yield return null;
            }
        }
        // If the shown and stored totals are equal, both branches are skipped and only the flags
        // are cleared.
        _isScoreUpdated = false;
        _isScoreRunning = false;
        yield return null;
    }
}
