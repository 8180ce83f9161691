// Stand-in for the NGUI widget library: the base of widgets and panels, something with an alpha
// and anchors to another rectangle's sides.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// Where a side sits: a fraction (relative) of the target's side plus pixels (absolute).
    /// </summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public float relative;

        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint rightAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}
