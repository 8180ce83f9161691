// Stand-in for the Unity engine: TextAsset, a text or binary file of the build.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }
}
