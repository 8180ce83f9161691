/*
 * Marker type whose Type object asks the depot to refresh.
 */
using UnityEngine;

namespace CubeDepotMessage
{
    public sealed class UpdateMe
    {

    }
}
