/*
 * Converts objects to files or streams and back in two stages. First it serializes with
 * XmlSerializer or BinaryFormatter into a memory stream. Then it copies that stream raw or
 * compresses it with BZip2 or GZip from SharpZipLib. Compressed output is a 4-byte length of the
 * uncompressed data followed by the compressed bytes, and the matching decompressor reads that
 * prefix to size its buffer. Reading runs the stages in reverse, and many helpers close the
 * streams they finish with, so callers should not reuse a stream after passing it in.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Object = System.Object;

namespace Serialization
{
    public static class Utilities
    {
        #region Data Serialize\Unserialize

        /// <summary>
        /// Returns the XML already rewound to position 0, so it can be read or copied at once.
        /// </summary>
        public static Stream XMLSerializeData<T>(T o)
        {
            var serializer = new XmlSerializer(typeof(T));
            var stream = new MemoryStream();

            serializer.Serialize(stream, o);
            stream.Seek(0, SeekOrigin.Begin);

            return stream;
        }

        public static T XMLDeSerializer<T>(Stream f)
        {
            var serializer = new XmlSerializer(typeof(T));

            var res = (T)serializer.Deserialize(f);

            // Closes the caller's stream after reading, so it cannot be used afterward.
            f.Close();

            return res;
        }

        /// <summary>
        /// The returned stream is left positioned at its end; the compressors and
        /// WriteStreamToFileStream seek to 0 before reading, so it still works as their source.
        /// </summary>
        public static MemoryStream BinarySerializeData<T>(T o)
        {
            var bformatter = new BinaryFormatter();
            var stream     = new MemoryStream();

            bformatter.Serialize(stream, o);

            stream.Flush();

            return stream;
        }

        /// <summary>
        /// Writes at f's current position and leaves f open.
        /// </summary>
        public static void BinarySerializeData<T>(T o, Stream f)
        {
            var bformatter = new BinaryFormatter();

            bformatter.Serialize(f, o);
        }

        public static T BinaryDeserialize<T>(Stream f)
        {
            // Rewinding first means the stream must be seekable, and the whole stream is read from
            // its start regardless of where the caller left it.
            f.Seek(0, SeekOrigin.Begin);

            var bformatter = new BinaryFormatter();

            var res = (T)bformatter.Deserialize(f);

            f.Close();

            return res;
        }
        #endregion

        #region Stream Compression/Decompression
        /// <summary>
        /// Reads the whole source into memory, then writes its length as a 4-byte Int32 ahead of
        /// the BZip2 data; for example, a 1000-byte source gives a prefix of 1000 followed by the
        /// compressed bytes. Disposing the BinaryWriter closes dst, so dst cannot be written again
        /// afterward.
        /// </summary>
        public static void CompressBZip2(Stream src, Stream dst)
        {
            src.Seek(0, SeekOrigin.Begin);
            var buffer = new byte[src.Length];

            src.Read(buffer, 0, (int)src.Length);

            using (var zip = new BinaryWriter(dst))
            {
                zip.Write(buffer.Length);

                using (var stream = new ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream(dst))
                    stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Same layout as CompressBZip2 but with a GZip body, so output must be read back with
        /// DecompressGZip, not DecompressBZip2.
        /// </summary>
        public static void CompressGZip(Stream src, Stream dst)
        {
            src.Seek(0, SeekOrigin.Begin);
            var buffer = new byte[src.Length];

            src.Read(buffer, 0, (int)src.Length);

            using (var zip = new BinaryWriter(dst))
            {
                zip.Write(buffer.Length);

                using (var stream = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(dst))
                    stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Expects the layout CompressBZip2 writes: it reads the Int32 prefix to size the buffer,
        /// then decompresses that many bytes and writes them to dst from position 0. Disposing the
        /// BinaryReader closes src.
        /// </summary>
        public static void DecompressBZip2(Stream src, Stream dst)
        {
            src.Seek(0, SeekOrigin.Begin);
            dst.Seek(0, SeekOrigin.Begin);

            using (var zip = new BinaryReader(src))
            {
                int length = zip.ReadInt32();
                var buffer = new byte[length];

                using (var stream = new ICSharpCode.SharpZipLib.BZip2.BZip2InputStream(src))
                {
                    stream.Read(buffer, 0, length);
                    dst.Write(buffer, 0, length);
                }
            }
        }

        /// <summary>
        /// GZip counterpart of DecompressBZip2, reading the same 4-byte length prefix.
        /// </summary>
        public static void DecompressGZip(Stream src, Stream dst)
        {
            src.Seek(0, SeekOrigin.Begin);
            dst.Seek(0, SeekOrigin.Begin);
            using (var zip = new BinaryReader(src))
            {
                int length = zip.ReadInt32();
                var buffer = new byte[length];

                using (var stream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(src))
                {
                    stream.Read(buffer, 0, length);
                    dst.Write(buffer, 0, length);
                }
            }
        }
        #endregion

        #region High level Read/Write with Compression

        /// <summary>
        /// Copies all of s from its start to fs's current position, then closes fs.
        /// </summary>
        public static void WriteStreamToFileStream(Stream s, Stream fs)
        {
            var dataArray = new byte[s.Length];

            s.Seek(0, SeekOrigin.Begin);
            s.Read(dataArray, 0, (int) s.Length);

            fs.Write(dataArray, 0, dataArray.Length);

            fs.Close();
        }

        public static void WriteObjectToFile<T>(T o, string path, SerializationType stype, CompressionType cmptype) where T : ISerializable
        {
            using (var fs = File.Open(path, FileMode.Create))
                WriteObjectToFile(o, fs, stype, cmptype);
        }

        public static void WriteObjectToFile<T>(T o, Stream f, SerializationType stype, CompressionType cmptype) where T : ISerializable
        {
            // Stream.Null stays in place if stype matches no case, so zero bytes reach the
            // compression step.
            Stream s = Stream.Null;

            switch (stype)
            {
                case SerializationType.XML:
                    s = XMLSerializeData(o);
                    break;
                case SerializationType.Binary:
                    s = BinarySerializeData(o);
                    break;
            }

            // A cmptype that matches no case writes nothing to f.
            switch (cmptype)
            {
                case CompressionType.BZip:
                    CompressBZip2(s, f);
                    break;
                case CompressionType.GZip:
                    CompressGZip(s, f);
                    break;
                case CompressionType.None:
                    WriteStreamToFileStream(s, f);
                    break;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the file does not exist.
        /// </summary>
        public static T ReadObjectFromFile<T>(string path, SerializationType stype, CompressionType cmptype) where T : class
        {
            if (File.Exists(path))
                using (var fs = File.OpenRead(path))
                    return ReadObjectFromStream<T>(fs, stype, cmptype);
            return null;
        }

        public static T ReadObjectFromStream<T>(Stream fs, SerializationType stype, CompressionType cmptype) where T : class
        {
            var dataStream = new MemoryStream();

            switch (cmptype)
            {
                case CompressionType.BZip:
                    DecompressBZip2(fs, dataStream);
                    break;
                case CompressionType.GZip:
                    DecompressGZip(fs, dataStream);
                    break;
                case CompressionType.None:
                    // SetLength grows the MemoryStream's internal array to the file length, so
                    // GetBuffer exposes space the file can be read straight into.
                    dataStream.SetLength(fs.Length);
                    fs.Read(dataStream.GetBuffer(), 0, (int)fs.Length);
                    break;
            }

            // Decompression leaves dataStream positioned after the bytes it wrote, so it must be
            // rewound before deserializing.
            dataStream.Seek(0, SeekOrigin.Begin);

            // Remains null if stype matches no case.
            T obj = null;

            switch (stype)
            {
                case SerializationType.XML:
                    obj = XMLDeSerializer<T>(dataStream);
                    break;
                case SerializationType.Binary:
                    obj = BinaryDeserialize<T>(dataStream);
                    break;
            }

            dataStream.Flush();
            dataStream.Close();

            // fs is closed here and again by the using block in ReadObjectFromFile; a second Close
            // on a stream has no effect.
            fs.Close();

            return obj;
        }
        #endregion
    }
}
