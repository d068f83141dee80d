/*
 * Flies a pickup from its spot to a target along a randomized four-point curve while shrinking it
 * to half size, then notifies PlayCompleteBar and despawns through its pool owner.
 */
using UnityEngine;

public class PickupPointMove : MonoBehaviour
{
    public void MoveToTarget(GameObject target, PoolElement owner)
    {
        Vector3 targetPos = target.transform.position;
        // The start point is the pickup's world position minus the camera's x and y.
        Vector3 Pos = transform.position - new Vector3(PlayScene.MainCamera.transform.position.x, PlayScene.MainCamera.transform.position.y, 0);
        int randomPlusMinus = Random.Range(0, 2) == 0 ? 1 : -1;
        // Example: start x 100 and target x 40 give 60, so the control points land at x 61 to 70
        // and 46 to 58, on one random side of the target's y by 10 to 20 and 25 to 30.
        float middlePosX = Mathf.Abs(Mathf.Abs(Pos.x) - Mathf.Abs(targetPos.x));
        float control_1PosX = targetPos.x + middlePosX * Random.Range(0.35f, 0.5f);
        float control_2PosX = targetPos.x + middlePosX * Random.Range(0.1f, 0.3f);
        transform.position = new Vector3(Pos.x, Pos.y, targetPos.z);
        Vector3[] tract = { new Vector3(Pos.x, Pos.y, targetPos.z),
                     new Vector3(control_1PosX, target.transform.position.y + Random.Range(10f, 20f) * randomPlusMinus, targetPos.z),
                     new Vector3(control_2PosX, target.transform.position.y + Random.Range(25f, 30f) * randomPlusMinus, targetPos.z),
                    targetPos};

        transform.localScale = Vector3.one;
        LeanTween.scale(gameObject, Vector3.one * 0.5f, 1f);
        LeanTween.move(gameObject, tract, 1f).setOnComplete(() =>
        {
            SingletonMono<PlayCompleteBar>.Instance.SfxReachAnything();

            owner.DespawnGameGO(0);
        });
    }
}
