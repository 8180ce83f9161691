// Stand-in for the NGUI widget library: a scrolled panel. Nothing is laid out, so repositioning
// only counts the requests.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public int updates;

    public void UpdatePosition()
    {
        updates++;
    }

    public void UpdateScrollbars()
    {
        updates++;
    }
}
