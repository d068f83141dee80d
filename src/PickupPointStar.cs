/*
 * A star pickup that resets its visuals on activation, plays its pickup animation and reports
 * progress on Release, and counter-rotates against the main camera like the note pickup. Active
 * and ActiveWithoutPhysics differ only in whether the collider is enabled, which decides whether
 * the character's trigger can release it.
 */
using UnityEngine;

public class PickupPointStar : MonoBehaviour
{
    public int IndexStar { get; set; }
    public float Rotation { get; set; }

    public void Active()
    {
        gameObject.SetActive(true);
        // The animator is disabled first so the reset of child 1's scale, colour and rotation
        // isn't overwritten by the star animation.
        GetComponent<Animator>().enabled = false;
        GameObject star = transform.GetChild(1).gameObject;
        star.transform.localScale = Vector3.one;
        star.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        star.transform.localEulerAngles = Vector3.zero;
        GetComponent<CircleCollider2D>().enabled = true;
    }

    public void ActiveWithoutPhysics()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().enabled = false;
        GameObject star = transform.GetChild(1).gameObject;
        star.transform.localScale = Vector3.one;
        star.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        star.transform.localEulerAngles = Vector3.zero;
        // With the collider off, the character never triggers Release on this star.
        GetComponent<CircleCollider2D>().enabled = false;
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void Release()
    {
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().Play("PickupPointStar", 0, 0f);

        // Only indices 1 and 2 report to PlayCompleteBar; any other index still animates, spawns
        // the flying pickup, plays the sound and vibrates.
        if (IndexStar == 1)
        {
            SingletonMono<PlayCompleteBar>.Instance.Reach_Star_1();
        }
        else if (IndexStar == 2)
        {
            SingletonMono<PlayCompleteBar>.Instance.Reach_Star_2();
        }
        // Unlike the note pickup, the star is not deactivated here.
        SingletonMono<PlayScene>.Instance.CreatePickupMove(transform.position, true);
        EazyTools.SoundManager.SoundManager.PlaySound(SingletonMono<Sounds>.Instance.Star_Picked);

        if (GameValue.SettingVibrationAvailable)
            Handheld.Vibrate();
    }

    public void UpdateRotateZToMainCamera()
    {
        StartCoroutine(LoopUpdateZ());
    }

    public void CancelUpdateRotateZ()
    {
        StopAllCoroutines();
        transform.localEulerAngles = new Vector3(0, 0, -PlayScene.MainCamera.transform.localEulerAngles.z);
    }

    System.Collections.IEnumerator LoopUpdateZ()
    {
        while (true)
        {
            transform.localEulerAngles = new Vector3(0, 0, -PlayScene.MainCamera.transform.localEulerAngles.z);
            yield return null;
        }
    }
}
