using UnityEngine;
using UnityEngine.UI;

public class JumpPoint : MonoBehaviour
{
    public Text tapTxt;
    #region EVENT MONOBEHAVIOUR

    // Use this for initialization
    private void Start()
    {
        tag = "Jump Point";
    }
    #endregion
    #region PHYSIC
    public void BindData(int counting, float degreeOfParent)
    {
        // The tap hint shows only when counting is 0 or 1.
        if (counting >= 2)
        {
            tapTxt.gameObject.SetActive(false);
            return;
        }
        else
        {
            tapTxt.gameObject.SetActive(true);
        }

        if (degreeOfParent < 0)
        {
            // Sets a negative X, so a second call with a negative angle keeps the text on that side.
            tapTxt.rectTransform.anchoredPosition = new Vector2(-Mathf.Abs(tapTxt.rectTransform.anchoredPosition.x), tapTxt.rectTransform.anchoredPosition.y);
        }
    }
    #endregion
}
