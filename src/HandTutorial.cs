/*
 * Finds the PlayScene on the object tagged Scene Controller at Start and restarts its tutorial
 * Hand Circle animation on request.
 */
using UnityEngine;

public class HandTutorial : MonoBehaviour
{
    #region REFERENCE
    PlayScene _playController;
    #endregion
    #region EVENT MONOBEHAVIOUR

    private void Start()
    {
        _playController = GameObject.FindWithTag("Scene Controller").GetComponent<PlayScene>();
    }
    #endregion
    #region UI
    public void ShowHandCircle()
    {
        _playController.tutHandCircleAnim.Play("Hand Circle", 0, 0);
    }
    #endregion
}
