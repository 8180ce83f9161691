// Stand-in for Bolt: the wire format shared by the Bolt stand-in and the stand-in battle server
// (stubs/Servers references this project and uses this class on its side of the socket).
//
// A frame is a 4-byte little-endian body length, then the body: one kind byte and its content.
//   handshake: the endpoint text the game connected to (the first frame a client sends)
//   stream:    channel name, data length and data
// Strings are a 4-byte length and UTF-8 bytes. Closing the socket is the disconnect.
using System;
using System.IO;
using System.Text;

namespace Bolt
{
    public static class BoltFraming
    {
        private const byte KindHandshake = 0;
        private const byte KindStream = 1;

        public static void WriteHandshake(Stream stream, string endpoint)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(KindHandshake);
            WriteBytes(w, Encoding.UTF8.GetBytes(endpoint));
            Send(stream, body);
        }

        /// <summary>
        /// Reads the handshake frame; false at the end of the stream.
        /// </summary>
        public static bool ReadHandshake(Stream stream, out string endpoint)
        {
            endpoint = null;
            BinaryReader r = ReadFrame(stream);
            if (r == null)
            {
                return false;
            }
            if (r.ReadByte() != KindHandshake)
            {
                throw new InvalidDataException("The first frame is not a handshake");
            }
            endpoint = Encoding.UTF8.GetString(ReadBytes(r));
            return true;
        }

        public static void WriteStream(Stream stream, string channel, byte[] data)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(KindStream);
            WriteBytes(w, Encoding.UTF8.GetBytes(channel));
            WriteBytes(w, data);
            Send(stream, body);
        }

        /// <summary>
        /// Reads the next stream frame; false at the end of the stream.
        /// </summary>
        public static bool ReadStream(Stream stream, out string channel, out byte[] data)
        {
            channel = null;
            data = null;
            BinaryReader r = ReadFrame(stream);
            if (r == null)
            {
                return false;
            }
            byte kind = r.ReadByte();
            if (kind != KindStream)
            {
                throw new InvalidDataException("Unexpected frame kind " + kind);
            }
            channel = Encoding.UTF8.GetString(ReadBytes(r));
            data = ReadBytes(r);
            return true;
        }

        private static void WriteBytes(BinaryWriter w, byte[] bytes)
        {
            w.Write(bytes.Length);
            w.Write(bytes);
        }

        private static byte[] ReadBytes(BinaryReader r)
        {
            return r.ReadBytes(r.ReadInt32());
        }

        private static void Send(Stream stream, MemoryStream body)
        {
            byte[] frame = new byte[4 + body.Length];
            int length = (int)body.Length;
            frame[0] = (byte)length;
            frame[1] = (byte)(length >> 8);
            frame[2] = (byte)(length >> 16);
            frame[3] = (byte)(length >> 24);
            Array.Copy(body.GetBuffer(), 0, frame, 4, length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        private static BinaryReader ReadFrame(Stream stream)
        {
            byte[] header = new byte[4];
            if (!ReadFully(stream, header))
            {
                return null;
            }
            byte[] body = new byte[header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24)];
            if (!ReadFully(stream, body))
            {
                return null;
            }
            return new BinaryReader(new MemoryStream(body));
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
