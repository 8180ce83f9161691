/*
 * Holds one rigidbody snapshot plus a position and an elapsed time, and converts them to and from
 * a compact byte array. Serialize writes a time-sync header and the elapsed time as a float. It
 * then writes position, body position, rotation, angular velocity and center of mass, each
 * compressed by DataCompressor into three components. Deserialize reads the same fields in the
 * same order, so the two methods must change together. The time-sync baselines are static, shared
 * by every instance and advanced on every Serialize.
 */
using UnityEngine;
using System;
using System.IO;

class NetworkRigidbodyState
{
    public float elapsedTime;
    public PlayerPhysicsHistory.BodySnapshot motion;
    public Vector3 position;

    /// <summary>
    /// The snapshot is taken from the rigidbody, and position and elapsedTime are stored beside it.
    /// </summary>
    public NetworkRigidbodyState(Rigidbody rigidbody, Vector3 velocity, Vector3 position, float elapsedTime)
    {
        this.elapsedTime = elapsedTime;
        motion = new PlayerPhysicsHistory.BodySnapshot(rigidbody);
        this.position = position;
    }

    public NetworkRigidbodyState(byte[] bytes)
    {
        Deserialize(bytes);
    }

    //Set default time for network compensation of messages
    private static float _startupTime = Time.realtimeSinceStartup;
    /// <summary>
    /// Together with _startupTime, this is the baseline WriteTimeSync measures from. Both are first
    /// set at class initialisation and later moved by WriteTimeSync and ResetTimers.
    /// </summary>
    private static DateTime _startupDate = DateTime.UtcNow;

    public static int GetFormatVersion()
    {
        return 46;
    }

    public byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The header takes 12 bytes, a float followed by a double, and ReadTimeSync skips
                // it when reading.
                WriteTimeSync(writer);

                writer.Write(elapsedTime);

                // Deserialize reads every compressed component with ReadInt16, so each component
                // written here must stay 16 bits wide and in x, y, z order.
                DataCompressor.V3Compressed positionComp = DataCompressor.CompressVector3(position, DataCompressor.CompressionType.MachinePosition);
                writer.Write(positionComp.x);
                writer.Write(positionComp.y);
                writer.Write(positionComp.z);

                DataCompressor.V3Compressed bodyPositionComp = DataCompressor.CompressVector3(motion.Position, DataCompressor.CompressionType.MachinePosition);
                writer.Write(bodyPositionComp.x);
                writer.Write(bodyPositionComp.y);
                writer.Write(bodyPositionComp.z);

                DataCompressor.Q3Compressed rotationComp = DataCompressor.CompressQuaternion(motion.Rotation, DataCompressor.CompressionType.MachineRotation);
                writer.Write(rotationComp.x);
                writer.Write(rotationComp.y);
                writer.Write(rotationComp.z);

                DataCompressor.V3Compressed angularVelocityComp = DataCompressor.CompressVector3(motion.AngularVelocity, DataCompressor.CompressionType.MachinePosition);
                writer.Write(angularVelocityComp.x);
                writer.Write(angularVelocityComp.y);
                writer.Write(angularVelocityComp.z);

                // Center of mass uses MachineMaxSizeWorldSpace compression; the other vectors use
                // MachinePosition.
                DataCompressor.V3Compressed centerOfMassComp = DataCompressor.CompressVector3(motion.CenterOfMass, DataCompressor.CompressionType.MachineMaxSizeWorldSpace);
                writer.Write(centerOfMassComp.x);
                writer.Write(centerOfMassComp.y);
                writer.Write(centerOfMassComp.z);

                // ToArray copies the stream contents, so the returned array stays valid after the
                // stream is disposed.
                return stream.ToArray();
            }
        }
    }

    //Deserialises from one complete byte array to message object
    public void Deserialize(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // The header must be consumed first so that elapsedTime is read from the right
                // offset; its two values are discarded.
                ReadTimeSync(reader);
                elapsedTime = reader.ReadSingle();

                DataCompressor.V3Compressed positionComp = new DataCompressor.V3Compressed();
                positionComp.x = reader.ReadInt16();
                positionComp.y = reader.ReadInt16();
                positionComp.z = reader.ReadInt16();
                position = DataCompressor.DecompressVector3(positionComp, DataCompressor.CompressionType.MachinePosition);

                // A fresh snapshot replaces any earlier one, so no field from a previous state
                // survives.
                motion = new PlayerPhysicsHistory.BodySnapshot();

                DataCompressor.V3Compressed bodyPositionComp = new DataCompressor.V3Compressed();
                bodyPositionComp.x = reader.ReadInt16();
                bodyPositionComp.y = reader.ReadInt16();
                bodyPositionComp.z = reader.ReadInt16();
                motion.Position = DataCompressor.DecompressVector3(bodyPositionComp, DataCompressor.CompressionType.MachinePosition);

                DataCompressor.Q3Compressed rotationComp = new DataCompressor.Q3Compressed();
                rotationComp.x = reader.ReadInt16();
                rotationComp.y = reader.ReadInt16();
                rotationComp.z = reader.ReadInt16();
                motion.Rotation = DataCompressor.DecompressQuaternion(rotationComp, DataCompressor.CompressionType.MachineRotation);

                DataCompressor.V3Compressed angularVelocityComp = new DataCompressor.V3Compressed();
                angularVelocityComp.x = reader.ReadInt16();
                angularVelocityComp.y = reader.ReadInt16();
                angularVelocityComp.z = reader.ReadInt16();
                motion.AngularVelocity = DataCompressor.DecompressVector3(angularVelocityComp, DataCompressor.CompressionType.MachinePosition);

                DataCompressor.V3Compressed centerOfMassComp = new DataCompressor.V3Compressed();
                centerOfMassComp.x = reader.ReadInt16();
                centerOfMassComp.y = reader.ReadInt16();
                centerOfMassComp.z = reader.ReadInt16();
                motion.CenterOfMass = DataCompressor.DecompressVector3(centerOfMassComp, DataCompressor.CompressionType.MachineMaxSizeWorldSpace);

                // WorldCenterOfMass is not transmitted. It is rebuilt by rotating the local center
                // of mass and adding the body position.
                motion.WorldCenterOfMass = motion.Rotation * motion.CenterOfMass + motion.Position;
            }
        }
    }

    void ReadTimeSync(BinaryReader reader)
    {
        // Read the time delta.
        reader.ReadSingle();

        //Again, read the system date difference
        reader.ReadDouble();
    }

    internal static void ResetTimers()
    {
        // Moves both baselines to now, so the next message's deltas are measured from this call.
        _startupTime = Time.realtimeSinceStartup;
        _startupDate = DateTime.UtcNow;
    }

    /// <summary>
    /// Each call writes the time since the previous Serialize by any instance, or since class
    /// initialisation or ResetTimers, and then moves the baselines to now. For example, two
    /// messages 0.1 s apart write about 0.1 in both fields.
    /// </summary>
    static void WriteTimeSync(BinaryWriter writer)
    {
        //Write difference in Time.
        writer.Write((Time.realtimeSinceStartup - _startupTime));
        //Write difference in system date and time.
        writer.Write((DateTime.UtcNow - _startupDate).TotalSeconds);

        //Reset start time for next message compensation.
        _startupTime = Time.realtimeSinceStartup;
        _startupDate = DateTime.UtcNow;
    }
}
