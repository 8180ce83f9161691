/*
 * The game's full-screen fog effect on a camera. The quality settings switch it on with the
 * scene's fog and choose whether fog is measured by radial distance; no rendering happens here.
 */
using UnityEngine;

namespace Robocraft.ImageEffects
{
    public sealed class RobocraftGlobalFog : MonoBehaviour
    {
        public bool useRadialDistance;
    }
}
