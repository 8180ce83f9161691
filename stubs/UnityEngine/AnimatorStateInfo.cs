// Stand-in for the Unity engine: AnimatorStateInfo.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int nameHash, float length)
        {
            fullPathHash = nameHash;
            this.length = length;
        }

        public int fullPathHash { get; private set; }
        public float length { get; private set; }
    }
}
