/*
 * Enable hides, and Disable shows, the Image on the object tagged "Disable Gestures".
 */
using UnityEngine;
using UnityEngine.UI;

public static class Gestures
{
    public static void Enable()
    {
        GameObject.FindWithTag("Disable Gestures").GetComponent<Image>().enabled = false;
    }

    public static void Disable()
    {
        GameObject.FindWithTag("Disable Gestures").GetComponent<Image>().enabled = true;
    }
}
