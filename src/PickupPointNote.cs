/*
 * A note pickup: Release spawns a flying pickup at its position and hides it, and the rotate loop
 * counter-rotates it by the main camera's Z each frame so it stays level on screen.
 */
using UnityEngine;

public class PickupPointNote : MonoBehaviour
{
    public int IndexBeat { get; set; }
    public float Rotation { get; set; }

    public void Active()
    {
        gameObject.SetActive(true);
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void Release()
    {
        SingletonMono<PlayScene>.Instance.CreatePickupMove(transform.position, false);
        Deactive();
    }

    public void UpdateRotateZToMainCamera()
    {
        StartCoroutine(LoopUpdateZ());
    }

    public void CancelUpdateRotateZ()
    {
        // Stops the loop, then applies the correction once more.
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
