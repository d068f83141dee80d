/*
 * Drives the view of a rating and feedback dialog whose flow lives in a RateController on the same
 * GameObject, fetched in Start. ResetRate and ResetFeedback prepare the two screens. Each star
 * handler fills hearts up to its number, locks all five buttons and passes the rating to NextStep.
 * OnSendFeedback checks both fields before mailing them and then calls NextStep with null.
 */
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class RateUI : MonoBehaviour
{
    [Header("References")]
    public RateSpriteReference Sprites;

    [Header("Common UI")]
    public Text titleTxt;

    [Header("Rating UI")]
    public Button Star1Button;
    public Button Star2Button;
    public Button Star3Button;
    public Button Star4Button;
    public Button Star5Button;

    [Header("Feedback UI")]
    public InputField mailInput;
    public InputField contentInput;
    public Button SendButton;
    public Button CloseButton;

    /// <summary>
    /// Found in Start; every handler that calls NextStep or Disappear depends on it, so none of
    /// them may run before Start.
    /// </summary>
    private RateController _Controller;

    private void Start()
    {
        _Controller = GetComponent<RateController>();
    }

    public void ResetRate()
    {
        // Within this class the close button comes back only through the delayed callback in
        // ResetFeedback, so it stays locked on the rating screen.
        CloseButton.interactable = false;
        titleTxt.text = "LOVE US?";

        SetTextureHeartButton(Star1Button, false);
        SetTextureHeartButton(Star2Button, false);
        SetTextureHeartButton(Star3Button, false);
        SetTextureHeartButton(Star4Button, false);
        SetTextureHeartButton(Star5Button, false);

        EnableHeartButtons();
    }

    public void ResetFeedback()
    {
        CloseButton.interactable = false;
        // Locks the close button for the start of the feedback screen; the callback given to
        // MonoHelper.DoSomething with 1f turns it back on.
        StartCoroutine(MonoHelper.DoSomething(1f, () =>
        {
            CloseButton.interactable = true;
        }));

        // A typed address is kept. An empty field is filled from the login profile first, and from
        // SyncManager.Email only when the profile has none. It stays empty if both are empty.
        if (string.IsNullOrEmpty(mailInput.text))
        {
            if (!string.IsNullOrEmpty(UserLogin.Profile.Email))
            {
                mailInput.text = UserLogin.Profile.Email;
            }
            else if (!string.IsNullOrEmpty(SyncManager.Email))
            {
                mailInput.text = SyncManager.Email;
            }
        }

        titleTxt.text = "FEEDBACK";
        // The message body is cleared on every reset, while the email field keeps its text.
        contentInput.text = string.Empty;

        mailInput.interactable = true;
        contentInput.interactable = true;
        SendButton.interactable = true;
    }

    private void SetTextureHeartButton(Button button, bool enable)
    {
        // true gives the selected heart sprite and false the unselected one; interactability is
        // not touched here.
        button.GetComponent<Image>().sprite = enable ? Sprites.HeartSelected : Sprites.HeartUnselected;
    }

    private void EnableHeartButtons()
    {
        Star1Button.interactable = true;
        Star2Button.interactable = true;
        Star3Button.interactable = true;
        Star4Button.interactable = true;
        Star5Button.interactable = true;
    }

    private void DisableHeartButtons()
    {
        Star1Button.interactable = false;
        Star2Button.interactable = false;
        Star3Button.interactable = false;
        Star4Button.interactable = false;
        Star5Button.interactable = false;
    }

    #region STAR RATING
    public void OnRate1Star()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Icon_Clicked);

        SetTextureHeartButton(Star1Button, true);
        SetTextureHeartButton(Star2Button, false);
        SetTextureHeartButton(Star3Button, false);
        SetTextureHeartButton(Star4Button, false);
        SetTextureHeartButton(Star5Button, false);

        // Locking all hearts after the first tap means only one rating reaches the controller
        // until ResetRate unlocks them. OnRate3Star, for instance, selects hearts one to three,
        // clears four and five and sends 3.
        DisableHeartButtons();
        _Controller.NextStep(1);
    }

    public void OnRate2Star()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Icon_Clicked);

        SetTextureHeartButton(Star1Button, true);
        SetTextureHeartButton(Star2Button, true);
        SetTextureHeartButton(Star3Button, false);
        SetTextureHeartButton(Star4Button, false);
        SetTextureHeartButton(Star5Button, false);

        DisableHeartButtons();
        _Controller.NextStep(2);
    }

    public void OnRate3Star()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Icon_Clicked);

        SetTextureHeartButton(Star1Button, true);
        SetTextureHeartButton(Star2Button, true);
        SetTextureHeartButton(Star3Button, true);
        SetTextureHeartButton(Star4Button, false);
        SetTextureHeartButton(Star5Button, false);

        DisableHeartButtons();
        _Controller.NextStep(3);
    }

    public void OnRate4Star()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Icon_Clicked);

        SetTextureHeartButton(Star1Button, true);
        SetTextureHeartButton(Star2Button, true);
        SetTextureHeartButton(Star3Button, true);
        SetTextureHeartButton(Star4Button, true);
        SetTextureHeartButton(Star5Button, false);

        DisableHeartButtons();
        _Controller.NextStep(4);
    }

    public void OnRate5Star()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Icon_Clicked);

        SetTextureHeartButton(Star1Button, true);
        SetTextureHeartButton(Star2Button, true);
        SetTextureHeartButton(Star3Button, true);
        SetTextureHeartButton(Star4Button, true);
        SetTextureHeartButton(Star5Button, true);

        DisableHeartButtons();
        _Controller.NextStep(5);
    }
    #endregion

    public void OnSendFeedback()
    {
        SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Button_Clicked);

        bool thereIsInputEmail = true;

        if (string.IsNullOrEmpty(mailInput.text))
        {
            thereIsInputEmail = false;
        }

        bool thereIsInputContent = true;

        if (string.IsNullOrEmpty(contentInput.text))
        {
            thereIsInputContent = false;
        }

        // Focus goes to the email field whenever it is empty, even if the content is empty too,
        // and to the content field only when the email is present.
        if (!thereIsInputEmail && !thereIsInputContent)
        {
            Debug.Log("Mail Error: Email & content should not be empty!");
            mailInput.ActivateInputField();
            mailInput.Select();
        }
        else if (!thereIsInputEmail)
        {
            Debug.Log("Mail Error: Email should not be empty!");
            mailInput.ActivateInputField();
            mailInput.Select();
        }
        else if (!thereIsInputContent)
        {
            Debug.Log("Mail Error: Content should not be empty!");
            contentInput.ActivateInputField();
            contentInput.Select();
        }

        if (thereIsInputEmail && thereIsInputContent)
        {
            // Only a fully filled form gets here. An address that fails OSHelper.MailValidator is
            // just logged, leaving the fields editable for another try.
            if (!OSHelper.MailValidator.IsMatch(mailInput.text))
            {
                Debug.Log("Mail Error: Email is invalid");
            }
            else
            {
                Debug.Log("Mail Error: Mail Success");
                OSHelper.Mail(mailInput.text, contentInput.text);

                // The fields and the send button are locked after mailing, so the same feedback
                // can't be sent again until ResetFeedback unlocks them.
                mailInput.interactable = false;
                contentInput.interactable = false;
                SendButton.interactable = false;

                _Controller.NextStep(null);
            }
        }
    }

    public void OnClose()
    {
        // Locked before Disappear so further taps during the close produce no more click events.
        CloseButton.interactable = false;

        _Controller.Disappear();
    }
}
