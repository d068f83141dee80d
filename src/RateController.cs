using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rate popup over RateStep: the hearts, the store review for five of them, the feedback panel
/// for fewer, and the thanks once feedback is sent. RateUI on the same GameObject fills the panels.
/// The static methods reach the popup through _instance, so they only work after Start has run.
/// </summary>
public class RateController : Popup
{
    private const string THANK_YOU_TITLE = "THANK YOU!";

    [Header("UI Effect")]
    public GameObject Frame;
    public GameObject Background;

    [Header("UI")]
    public GameObject ratingGo;
    public GameObject feedbackGo;
    public GameObject thankYouGo;

    static RateController _instance;
    RateUI _ui;

    void Start()
    {
        _instance = this;
        _ui = GetComponent<RateUI>();
    }

    public static void ActiveImmediately()
    {
        _instance.Appear();
        _instance.ShowStep(RateStep.Rating);
    }

    public static void ActiveFeedback()
    {
        _instance.Appear();
        _instance.ShowStep(RateStep.Feedback);
    }

    #region POPUP ACCESS

    public override void Appear()
    {
        base.Appear();

        Background.SetActive(true);
        Frame.SetActive(true);
    }

    public override void Disappear()
    {
        base.Disappear();

        MonoHelper.AnimatePopupClose(this, Background.GetComponent<Image>(), Frame,
            Frame.GetComponent<CanvasGroup>(), null);
    }

    public override void Disable()
    {
        Frame.SetActive(false);
        Background.SetActive(false);
    }

    /// <summary>
    /// A rating (1 to 5) or null for sent feedback.
    /// </summary>
    public override void NextStep(object value)
    {
        if (value == null)
        {
            ShowStep(RateStep.ThankYou);
        }
        else if ((int)value == 5)
        {
            ShowStep(RateStep.ReviewOnStore);
        }
        else
        {
            ShowStep(RateStep.Feedback);
        }
    }

    #endregion

    void ShowStep(RateStep step)
    {
        ratingGo.SetActive(step == RateStep.Rating);
        feedbackGo.SetActive(step == RateStep.Feedback);
        thankYouGo.SetActive(step == RateStep.ReviewOnStore || step == RateStep.ThankYou);

        switch (step)
        {
            case RateStep.Rating:
                _ui.ResetRate();
                break;
            case RateStep.Feedback:
                _ui.ResetFeedback();
                break;
            default:
                if (step == RateStep.ReviewOnStore)
                {
                    Application.OpenURL(Constants.LinkStore_Android);
                }
                _ui.titleTxt.text = THANK_YOU_TITLE;
                _ui.CloseButton.interactable = true;
                break;
        }
    }
}
