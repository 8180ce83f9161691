// Stand-in for the SMAA anti-aliasing image effect (the project holds its settings types). Nothing
// is rendered: the component is only switched on or off.
using UnityEngine;

namespace Smaa
{
    public class SMAA : MonoBehaviour
    {
    }
}
