using UnityEngine;

public class PlusCoin : MonoBehaviour
{
    public void UpdateValue(int value)
    {
    }
}
