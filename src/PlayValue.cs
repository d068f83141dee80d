/*
 * Holds four achievement flags, three star levels and a middle one, and resets all of them to
 * false when the component starts.
 */
using UnityEngine;

public class PlayValue : MonoBehaviour
{
    public bool isAchieved_1_Star;
    public bool isAchieved_2_Star;
    public bool isAchieved_3_Star;
    public bool isAchieved_Middle;

    private void Start()
    {
        isAchieved_1_Star = false;
        isAchieved_2_Star = false;
        isAchieved_3_Star = false;
        isAchieved_Middle = false;
    }
}
