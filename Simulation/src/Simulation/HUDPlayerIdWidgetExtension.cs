/*
 * Subclasses implement UpdateAlpha so they fade together with their player ID widget.
 */
using UnityEngine;

namespace Simulation
{
    public abstract class HUDPlayerIdWidgetExtension : MonoBehaviour
    {
        public abstract void UpdateAlpha(float alpha);
    }
}
