using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The signed change ("+50", "-300") CoinObject shows for each change of the coins: it rises and
/// fades over one second, then is destroyed.
/// </summary>
public class PlusCoin : MonoBehaviour
{
    public Text valueTxt;

    public void UpdateValue(int value)
    {
        valueTxt.text = (value > 0 ? "+" : "") + value;
        LeanTween.moveLocalY(gameObject, 100f, 1f);
        LeanTween.alphaText(valueTxt.rectTransform, 0f, 1f).setOnComplete(() => Destroy(gameObject));
    }
}
