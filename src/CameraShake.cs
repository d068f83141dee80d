using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes this object about the place it had when it started.
/// </summary>
public class CameraShake : MonoBehaviour
{
    // Units moved at strength 1.
    private const float SHAKE_UNITS = 20f;
    private Vector3 _origin;

    void Start()
    {
        _origin = transform.localPosition;
    }

    public void Active(float seconds, float strength)
    {
        StopAllCoroutines();
        StartCoroutine(Shake(seconds, strength));
    }

    IEnumerator Shake(float seconds, float strength)
    {
        for (float time = 0; time < seconds; time += Time.deltaTime)
        {
            transform.localPosition = _origin + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * strength * SHAKE_UNITS;
            yield return null;
        }
        transform.localPosition = _origin;
    }
}
