// Stand-in for the Unity engine: LayerMask, with the layer table set by the host (builtin layers by default).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        int m_Mask;

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        // the game's layer names live in its project settings, which are not in the sources: a name met for
        // the first time takes the next free user layer (8..31), so the same name always gives the same layer
        public static int NameToLayer(string layerName)
        {
            lock (s_Names)
            {
                int free = -1;
                for (int i = 0; i < 32; i++)
                {
                    if (s_Names[i] == layerName) return i;
                    if (free < 0 && i >= 8 && s_Names[i] == null) free = i;
                }
                if (free < 0) return -1;
                s_Names[free] = layerName;
                return free;
            }
        }

    }
}
