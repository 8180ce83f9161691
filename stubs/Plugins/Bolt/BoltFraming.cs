// Stand-in for Bolt: the wire format shared by the Bolt stand-in and the stand-in battle server
// (stubs/Servers references this project and uses this class on its side of the socket).
//
// A frame is a 4-byte little-endian body length, then the body (as PhotonFraming's frames): one
// kind byte and its content.
//   handshake: the endpoint text the game connected to (the first frame a client sends)
//   stream:    channel name, data length and data
// Strings are a 4-byte length and UTF-8 bytes. Closing the socket is the disconnect.
using System.IO;
using System.Text;
using ExitGames.Client.Photon;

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
            PhotonFraming.Send(stream, body);
        }

        /// <summary>
        /// Reads the handshake frame; false at the end of the stream.
        /// </summary>
        public static bool ReadHandshake(Stream stream, out string endpoint)
        {
            endpoint = null;
            BinaryReader r = PhotonFraming.ReadFrame(stream);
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
            PhotonFraming.Send(stream, body);
        }

        /// <summary>
        /// Reads the next stream frame; false at the end of the stream.
        /// </summary>
        public static bool ReadStream(Stream stream, out string channel, out byte[] data)
        {
            channel = null;
            data = null;
            BinaryReader r = PhotonFraming.ReadFrame(stream);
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
    }
}
