/*
 * Moves the camera along local Z in steps of 300 units from -1802, bouncing between step 0 and
 * step 3. Zoom walks one step in the current direction, and CheckCountZoom flips the direction at
 * either end. ZoomOut and ZoomIn jump straight to an end.
 */
using DG.Tweening;
using UnityEngine;

public class CameraPlay : MonoBehaviour
{
    private const float ZOOM_VALUE = 300f;
    private const int MAX_ZOOM = 3;
    private int _countZoom;
    private bool _isZoomOut;

    public const float Z_DEFAULT = -1802;

    /// <summary>
    /// Must run before the first Zoom: a fresh component has _isZoomOut false, so Zoom would step
    /// to -1 and move to Z -1502.
    /// </summary>
    public void Reset()
    {
        _countZoom = 0;
        _isZoomOut = true;
    }

    #region EVENT SCENARIO
    public void Zoom()
    {
        if (_isZoomOut)
        {
            _countZoom++;
        }
        else
        {
            _countZoom--;
        }
        DOTween.Kill(transform);
        transform.DOLocalMoveZ(Z_DEFAULT + ZOOM_VALUE * -_countZoom, 1f);
        CheckCountZoom();
    }

    private void CheckCountZoom()
    {
        if (_isZoomOut)
        {
            if (_countZoom >= MAX_ZOOM)
            {
                _isZoomOut = false;
            }
        }
        else
        {
            if (_countZoom <= 0)
            {
                _isZoomOut = true;
            }
        }
    }

    public void ZoomOut()
    {
        _isZoomOut = true;
        _countZoom = MAX_ZOOM;
        DOTween.Kill(transform);
        transform.DOLocalMoveZ(Z_DEFAULT + ZOOM_VALUE * (_countZoom * (_isZoomOut ? -1 : 1)), 1f);
        CheckCountZoom();
    }

    public void ZoomIn()
    {
        _isZoomOut = false;
        _countZoom = 0;
        DOTween.Kill(transform);
        transform.DOLocalMoveZ(Z_DEFAULT + ZOOM_VALUE * (_countZoom * (_isZoomOut ? -1 : 1)), 1f);
        CheckCountZoom();
    }
    #endregion
}
