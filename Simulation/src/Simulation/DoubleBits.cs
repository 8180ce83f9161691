/*
 * Reinterprets a double's bits as a long and back by overlaying both fields at offset 0.
 */
using System.Runtime.InteropServices;

namespace Simulation
{
    [StructLayout(LayoutKind.Explicit)]
    public struct DoubleBits
    {
        [FieldOffset(0)]
        public long Bits;
        [FieldOffset(0)]
        public double Value;

        public DoubleBits(double value)
        {
            // Both fields must be assigned in a constructor; the later write decides the shared
            // bits.
            Bits = 0;
            Value = value;
        }

        public DoubleBits(long bits)
        {
            Value = 0;
            Bits = bits;
        }

        public void Reuse(long bits)
        {
            Value = 0;
            Bits = bits;
        }
    }
}
