/*
 * Gives a game object a public method that destroys that object.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public void DestroyMyself()
    {
        Destroy(gameObject);
    }
}
