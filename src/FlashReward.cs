/*
 * Publishes the most recently started instance and runs a caller-supplied callback when
 * CallbackAfterStart is invoked.
 */
using UnityEngine;

public class FlashReward : MonoBehaviour
{


    public static FlashReward Instance;
    public System.Action DelegateAfterStart;
    void Start()
    {
        Instance = this;
    }

    public void CallbackAfterStart()
    {
        if (DelegateAfterStart != null)
            DelegateAfterStart();
    }


}
