using System.IO;

/// <summary>
/// A robot blueprint. Its stored form is two byte arrays: the robot data (cube count, then per
/// cube its type id, grid cell and orientation index) and the colour data (cube count, then the
/// palette index of each cube in the same order).
/// </summary>
public sealed class MachineModel
{
    private readonly CubeCollection _cubes = new CubeCollection();

    public MachineModel()
    {
    }

    /// <summary>
    /// Copies every entry, so the copy can be edited without changing the source.
    /// </summary>
    public MachineModel(MachineModel source)
    {
        for (int i = 0; i < source._cubes.GetCubeCount(); i++)
        {
            _cubes.AddCube(new OrientationCodec(source._cubes[i]));
        }
    }

    /// <summary>
    /// Reads the robot data form; null or empty data gives a model with no cubes.
    /// </summary>
    public MachineModel(byte[] robotData)
    {
        if (robotData == null || robotData.Length == 0)
        {
            return;
        }

        using (BinaryReader reader = new BinaryReader(new MemoryStream(robotData)))
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                OrientationCodec cube = new OrientationCodec();
                cube.SessionId = reader.ReadUInt32();
                cube.Position = new Byte3(reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                cube.Kind = reader.ReadByte();
                _cubes.AddCube(cube);
            }
        }
    }

    internal CubeCollection GetCubes()
    {
        return _cubes;
    }

    public byte[] GetCompressedRobotData()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(_cubes.GetCubeCount());
                for (int i = 0; i < _cubes.GetCubeCount(); i++)
                {
                    OrientationCodec cube = _cubes[i];
                    writer.Write(cube.SessionId);
                    writer.Write(cube.Position.x);
                    writer.Write(cube.Position.y);
                    writer.Write(cube.Position.z);
                    writer.Write(cube.Kind);
                }
            }

            return stream.ToArray();
        }
    }

    public byte[] GetCompressedRobotColorData()
    {
        byte[] colorData = new byte[4 + _cubes.GetCubeCount()];
        using (BinaryWriter writer = new BinaryWriter(new MemoryStream(colorData)))
        {
            writer.Write(_cubes.GetCubeCount());
            for (int i = 0; i < _cubes.GetCubeCount(); i++)
            {
                writer.Write(_cubes[i].Subkind);
            }
        }

        return colorData;
    }

    /// <summary>
    /// Colours apply to the cubes in order; data for another number of cubes than the model holds
    /// is ignored, and null leaves the colours as they are.
    /// </summary>
    public void SetColorData(byte[] colorData)
    {
        if (colorData == null || colorData.Length < 4)
        {
            return;
        }

        using (BinaryReader reader = new BinaryReader(new MemoryStream(colorData)))
        {
            int count = reader.ReadInt32();
            if (count != _cubes.GetCubeCount() || colorData.Length < 4 + count)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                _cubes[i].Subkind = reader.ReadByte();
            }
        }
    }
}
