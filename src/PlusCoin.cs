using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+N" CoinObject shows for each gain: it rises and fades over one second, then is destroyed.
/// </summary>
public class PlusCoin : MonoBehaviour
{
    public Text valueTxt;

    public void UpdateValue(int value)
    {
        valueTxt.text = "+" + value;
        LeanTween.moveLocalY(gameObject, 100f, 1f);
        LeanTween.alphaText(valueTxt.rectTransform, 0f, 1f).setOnComplete(() => Destroy(gameObject));
    }
}
