/*
 * Shows a short rating text that pops in by shrinking from an enlarged scale while fading from
 * transparent to opaque, and higher ranks start larger. The tween ids from each Show or Disappear
 * are kept so the next Show can cancel any that are still running. Start must run before the other
 * methods, since it caches the Text component they all use.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankTapText : MonoBehaviour {

    private Text _text;

    private const float SCALE = 0.6121861f;

    private LTDescr _tweenScale;
    private LTDescr _tweenAlpha;
    /// <summary>
    /// White with zero alpha keeps the text invisible, and since alphaText raises only the alpha,
    /// the text ends up opaque white.
    /// </summary>
    private Color COLOR_CLEAR = new Color(1, 1, 1, 0);

    private int _uniqueIdTweenScale = -1;
    private int _uniqueIdTweenAlpha = -1;

	// Use this for initialization
	void Start ()
    {
        _text = GetComponent<Text>();
        _text.color = COLOR_CLEAR;
	}

    // @Param: string text
    public void Show(string text, RankTapTextType rank)
    {
        if (LeanTween.isTweening(_uniqueIdTweenScale)) {
            LeanTween.cancel(_uniqueIdTweenScale);
        }

        if (LeanTween.isTweening(_uniqueIdTweenAlpha))
        {
            LeanTween.cancel(_uniqueIdTweenAlpha);
        }

        _text.text = text;
        _text.color = COLOR_CLEAR;

        // The start scale is SCALE × 1.25 × rank factor, so for PERFECT it is 0.612 × 1.25 × 1.5 ≈
        // 1.148, shrinking to 0.612 over 0.3 s.
        _text.transform.localScale = Vector3.one * SCALE * 1.25f * getExtraScaleValue(rank);

        _tweenScale = LeanTween.scale(_text.rectTransform, Vector3.one * SCALE, 0.3f);
        _tweenAlpha = LeanTween.alphaText(_text.rectTransform, 1, 0.15f);

        _uniqueIdTweenScale = _tweenScale.uniqueId;
        _uniqueIdTweenAlpha = _tweenAlpha.uniqueId;
    }

    private float getExtraScaleValue(RankTapTextType rank)
    {
        var value = 1f;

        // Any rank other than these three keeps the factor 1.
        switch (rank)
        {
            case RankTapTextType.COOL: value = 1f;break;
            case RankTapTextType.GREAT: value = 1.25f; break;
            case RankTapTextType.PERFECT: value = 1.5f; break;
        }

        return value;
    }

    // Disappear the text
    public void Disappear()
    {
        // Only the alpha is tweened here, and its id replaces the stored one so the next Show can
        // cancel this fade.
        _tweenAlpha = LeanTween.alphaText(_text.rectTransform, 0, 0.125f);
        _uniqueIdTweenAlpha = _tweenAlpha.uniqueId;
    }

    // Set text gameobject disappear
    public void Pause() {
        _text.gameObject.SetActive(false);
    }

    // Set text gameobject appear
    public void Resume() {
        _text.gameObject.SetActive(true);
    }
}
