/*
 * Tracks whether this object's renderer is seen by any camera. It uses Unity's OnBecameVisible and
 * OnBecameInvisible callbacks and exposes the result read-only as isVisible.
 */
using UnityEngine;

internal sealed class ActivateWheelGraphicsOnVisible: MonoBehaviour
{
    public bool isVisible
    {
        get
        {
            return _isVisible;
        }

        private set
        {
            _isVisible = value;
        }
    }

    /// <summary>
    /// Called when the renderer becomes visible
    /// </summary>
    void OnBecameVisible()
    {
        isVisible = true;
    }

    /// <summary>
    /// Called when the renderer is no longer visible
    /// </summary>
    void OnBecameInvisible()
    {
        isVisible = false;
    }

    /// <summary>
    /// Starts false, so isVisible reads false until Unity first reports the renderer visible.
    /// </summary>
    private bool _isVisible;
}
