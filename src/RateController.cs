using UnityEngine;

public class RateController : Popup
{
    public static void ActiveImmediately()
    {
    }

    public static void ActiveFeedback()
    {
    }

    public override void Disable()
    {
    }

    public override void NextStep(object value)
    {
    }
}
