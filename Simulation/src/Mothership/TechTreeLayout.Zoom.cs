using UnityEngine;

namespace Mothership
{
    public sealed partial class TechTreeLayout
    {
        /// <summary>
        /// Scales the grid (the hexes are children of this transform) within the range of
        /// _zoomValues; touch tests read the same _zoom.
        /// </summary>
        void SetZoom(float zoom)
        {
            _zoom = Mathf.Clamp(zoom, _zoomValues[0], _zoomValues[_zoomValues.Length - 1]);
            transform.localScale = new Vector3(_zoom, _zoom, 1f);
        }
    }
}
