using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public void Active(float seconds, float strength)
    {
    }
}
