/*
 * Gives eight notes distinct colours in random order with alpha 0, then starts the animator; Notes
 * and Colors need at least eight entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicNoteWin : MonoBehaviour
{
    public Color[] Colors;
    public GameObject[] Notes;
    public Animator animator;

    void Start()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        int[] array = new int[8];
        List<int> tract = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            tract.Add(i);
        }
        // Draws each index without replacement from 0 to 7, so array is a random permutation and
        // no two notes share a colour.
        for (int i = 0; i < 8; i++)
        {
            int index = Random.Range(0, tract.Count);
            array[i] = tract[index];
            tract.RemoveAt(index);
        }

        for (int i = 0; i < 8; i++)
        {
            GameObject note = Notes[i];
            Color color = Colors[array[i]];
            note.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
        }

        animator.enabled = true;
    }
}
