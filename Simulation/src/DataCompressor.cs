using UnityEngine;

/// <summary>
/// Packs floats, vectors and rotations of network payloads into 16-bit values. Each compression
/// type is a symmetric range: a value is clamped to it and spread over the whole Int16 span, so
/// decoding gives it back to within the range divided by 32767. A rotation keeps x, y and z of
/// the unit quaternion with w made non-negative (q and -q turn alike), and w is rebuilt from them.
/// </summary>
internal static class DataCompressor
{
    public enum CompressionType
    {
        MachinePosition,
        MachineRotation,
        NormalRange,
        FireMissRange,
        MachineMaxSizeWorldSpace
    }

    public struct V3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    public struct Q3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    private static float Range(CompressionType type)
    {
        switch (type)
        {
            case CompressionType.MachinePosition:
                return 2048f;
            case CompressionType.FireMissRange:
                return 1024f;
            case CompressionType.MachineMaxSizeWorldSpace:
                return 64f;
            default:
                return 1f;
        }
    }

    public static short CompressFloat(float value, CompressionType type)
    {
        float range = Range(type);
        float scaled = Mathf.Clamp(value, -range, range) / range * short.MaxValue;
        return (short)Mathf.RoundToInt(scaled);
    }

    public static float DecompressFloat(short value, CompressionType type)
    {
        return value * Range(type) / short.MaxValue;
    }

    public static V3Compressed CompressVector3(Vector3 value, CompressionType type)
    {
        V3Compressed compressed;
        compressed.x = CompressFloat(value.x, type);
        compressed.y = CompressFloat(value.y, type);
        compressed.z = CompressFloat(value.z, type);
        return compressed;
    }

    public static Vector3 DecompressVector3(V3Compressed value, CompressionType type)
    {
        return new Vector3(DecompressFloat(value.x, type), DecompressFloat(value.y, type), DecompressFloat(value.z, type));
    }

    public static Q3Compressed CompressQuaternion(Quaternion value, CompressionType type)
    {
        float length = Mathf.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
        float scale = length > 0f ? 1f / length : 0f;
        if (value.w < 0f)
        {
            scale = -scale;
        }
        Q3Compressed compressed;
        compressed.x = CompressFloat(value.x * scale, type);
        compressed.y = CompressFloat(value.y * scale, type);
        compressed.z = CompressFloat(value.z * scale, type);
        return compressed;
    }

    public static Quaternion DecompressQuaternion(Q3Compressed value, CompressionType type)
    {
        float x = DecompressFloat(value.x, type);
        float y = DecompressFloat(value.y, type);
        float z = DecompressFloat(value.z, type);
        float w = Mathf.Sqrt(Mathf.Max(0f, 1f - x * x - y * y - z * z));
        return new Quaternion(x, y, z, w);
    }
}
