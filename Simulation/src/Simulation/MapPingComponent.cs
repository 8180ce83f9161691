/*
 * NGUI label of a ping placed on the map: the name of the player who placed it.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class MapPingComponent : MonoBehaviour
    {
        public UILabel pingLabel;

        public void SetMapPingLabel(string label)
        {
            pingLabel.text = label;
        }
    }
}
