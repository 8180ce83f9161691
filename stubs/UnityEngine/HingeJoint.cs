// Stand-in for the Unity engine: HingeJoint.
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
    }
}
