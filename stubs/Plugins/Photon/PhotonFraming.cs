// Stand-in for the Photon .NET client: the wire format shared by PhotonPeer and the stand-in
// servers (stubs/Servers references this project and uses this class on its side of the socket).
//
// A frame is a 4-byte little-endian body length, then the body: one kind byte and its content.
//   handshake: address string, application name string (the first frame a peer sends)
//   request:   operation code byte, parameters
//   response:  operation code byte, return code short, debug message string, parameters
//   event:     event code byte, parameters
// Parameters: a short count, then per entry the key byte and a value. A value is a type
// descriptor followed by its content; typed arrays and dictionaries carry their element types
// once, so an int[] or a Dictionary<string, Hashtable> comes back as the same type. Enums travel
// as their underlying number. Registered custom types travel as their serialized bytes; a reader
// that has no registration for the code gets those bytes as a byte[].
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    public static class PhotonFraming
    {
        private const byte KindHandshake = 0;
        private const byte KindRequest = 1;
        private const byte KindResponse = 2;
        private const byte KindEvent = 3;

        private sealed class CustomType
        {
            public Type type;
            public byte code;
            public SerializeMethod serialize;
            public DeserializeMethod deserialize;
        }

        private static readonly Dictionary<Type, CustomType> _customByType = new Dictionary<Type, CustomType>();
        private static readonly Dictionary<byte, CustomType> _customByCode = new Dictionary<byte, CustomType>();

        /// <summary>
        /// False when the type or the code is already registered.
        /// </summary>
        public static bool Register(Type type, byte code, SerializeMethod serialize, DeserializeMethod deserialize)
        {
            lock (_customByType)
            {
                if (_customByType.ContainsKey(type) || _customByCode.ContainsKey(code))
                {
                    return false;
                }
                CustomType custom = new CustomType { type = type, code = code, serialize = serialize, deserialize = deserialize };
                _customByType.Add(type, custom);
                _customByCode.Add(code, custom);
                return true;
            }
        }

        public static void WriteHandshake(Stream stream, string address, string applicationName)
        {
            MemoryStream body = Begin(KindHandshake);
            BinaryWriter w = new BinaryWriter(body);
            WriteString(w, address);
            WriteString(w, applicationName);
            Send(stream, body);
        }

        /// <summary>
        /// Reads the handshake frame; false at the end of the stream.
        /// </summary>
        public static bool ReadHandshake(Stream stream, out string address, out string applicationName)
        {
            address = null;
            applicationName = null;
            BinaryReader r = ReadFrame(stream);
            if (r == null)
            {
                return false;
            }
            if (r.ReadByte() != KindHandshake)
            {
                throw new InvalidDataException("The first frame is not a handshake");
            }
            address = ReadString(r);
            applicationName = ReadString(r);
            return true;
        }

        public static void Write(Stream stream, OperationRequest request)
        {
            MemoryStream body = Begin(KindRequest);
            BinaryWriter w = new BinaryWriter(body);
            w.Write(request.OperationCode);
            WriteParameters(w, request.Parameters);
            Send(stream, body);
        }

        public static void Write(Stream stream, OperationResponse response)
        {
            MemoryStream body = Begin(KindResponse);
            BinaryWriter w = new BinaryWriter(body);
            w.Write(response.OperationCode);
            w.Write(response.ReturnCode);
            WriteString(w, response.DebugMessage);
            WriteParameters(w, response.Parameters);
            Send(stream, body);
        }

        public static void Write(Stream stream, EventData eventData)
        {
            MemoryStream body = Begin(KindEvent);
            BinaryWriter w = new BinaryWriter(body);
            w.Write(eventData.Code);
            WriteParameters(w, eventData.Parameters);
            Send(stream, body);
        }

        /// <summary>
        /// Reads the next frame: an OperationRequest, OperationResponse or EventData; null at the end
        /// of the stream.
        /// </summary>
        public static object Read(Stream stream)
        {
            BinaryReader r = ReadFrame(stream);
            if (r == null)
            {
                return null;
            }
            byte kind = r.ReadByte();
            switch (kind)
            {
                case KindRequest:
                    {
                        OperationRequest request = new OperationRequest();
                        request.OperationCode = r.ReadByte();
                        request.Parameters = ReadParameters(r);
                        return request;
                    }
                case KindResponse:
                    {
                        OperationResponse response = new OperationResponse();
                        response.OperationCode = r.ReadByte();
                        response.ReturnCode = r.ReadInt16();
                        response.DebugMessage = ReadString(r);
                        response.Parameters = ReadParameters(r);
                        return response;
                    }
                case KindEvent:
                    {
                        EventData eventData = new EventData();
                        eventData.Code = r.ReadByte();
                        eventData.Parameters = ReadParameters(r);
                        return eventData;
                    }
                default:
                    throw new InvalidDataException("Unexpected frame kind " + kind);
            }
        }

        private static MemoryStream Begin(byte kind)
        {
            MemoryStream body = new MemoryStream();
            body.WriteByte(kind);
            return body;
        }

        // also the frames of BoltFraming
        internal static void Send(Stream stream, MemoryStream body)
        {
            byte[] frame = new byte[4 + body.Length];
            BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), (int)body.Length);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(frame, 0, 4);
            }
            Array.Copy(body.GetBuffer(), 0, frame, 4, body.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        internal static BinaryReader ReadFrame(Stream stream)
        {
            byte[] header = new byte[4];
            if (!ReadFully(stream, header))
            {
                return null;
            }
            int length = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
            byte[] body = new byte[length];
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

        private static void WriteParameters(BinaryWriter w, Dictionary<byte, object> parameters)
        {
            if (parameters == null)
            {
                w.Write((short)-1);
                return;
            }
            w.Write((short)parameters.Count);
            foreach (KeyValuePair<byte, object> pair in parameters)
            {
                w.Write(pair.Key);
                WriteValue(w, pair.Value);
            }
        }

        private static Dictionary<byte, object> ReadParameters(BinaryReader r)
        {
            short count = r.ReadInt16();
            if (count < 0)
            {
                return null;
            }
            Dictionary<byte, object> parameters = new Dictionary<byte, object>(count);
            for (int i = 0; i < count; i++)
            {
                byte key = r.ReadByte();
                parameters[key] = ReadValue(r);
            }
            return parameters;
        }

        // A value of any type: its descriptor, then its content.
        private static void WriteValue(BinaryWriter w, object value)
        {
            if (value == null)
            {
                w.Write((byte)'*');
                return;
            }
            Type type = value.GetType();
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                value = Convert.ChangeType(value, type);
            }
            WriteType(w, type);
            WriteContent(w, type, value);
        }

        private static object ReadValue(BinaryReader r)
        {
            Type type = ReadType(r);
            return type == null ? null : ReadContent(r, type);
        }

        private static void WriteType(BinaryWriter w, Type type)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }
            if (type == typeof(object)) { w.Write((byte)'?'); }
            else if (type == typeof(byte)) { w.Write((byte)'b'); }
            else if (type == typeof(bool)) { w.Write((byte)'o'); }
            else if (type == typeof(short)) { w.Write((byte)'k'); }
            else if (type == typeof(int)) { w.Write((byte)'i'); }
            else if (type == typeof(long)) { w.Write((byte)'l'); }
            else if (type == typeof(float)) { w.Write((byte)'f'); }
            else if (type == typeof(double)) { w.Write((byte)'d'); }
            else if (type == typeof(string)) { w.Write((byte)'s'); }
            else if (type == typeof(Hashtable)) { w.Write((byte)'h'); }
            else if (type.IsArray)
            {
                w.Write((byte)'y');
                WriteType(w, type.GetElementType());
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                w.Write((byte)'D');
                Type[] args = type.GetGenericArguments();
                WriteType(w, args[0]);
                WriteType(w, args[1]);
            }
            else
            {
                CustomType custom;
                lock (_customByType)
                {
                    _customByType.TryGetValue(type, out custom);
                }
                if (custom == null)
                {
                    throw new ArgumentException("Photon cannot serialize type " + type.FullName);
                }
                w.Write((byte)'c');
                w.Write(custom.code);
            }
        }

        // Null for the null descriptor.
        private static Type ReadType(BinaryReader r)
        {
            char code = (char)r.ReadByte();
            switch (code)
            {
                case '*': return null;
                case '?': return typeof(object);
                case 'b': return typeof(byte);
                case 'o': return typeof(bool);
                case 'k': return typeof(short);
                case 'i': return typeof(int);
                case 'l': return typeof(long);
                case 'f': return typeof(float);
                case 'd': return typeof(double);
                case 's': return typeof(string);
                case 'h': return typeof(Hashtable);
                case 'y': return ReadType(r).MakeArrayType();
                case 'D':
                    Type key = ReadType(r);
                    Type value = ReadType(r);
                    return typeof(Dictionary<,>).MakeGenericType(key, value);
                case 'c':
                    byte customCode = r.ReadByte();
                    CustomType custom;
                    lock (_customByType)
                    {
                        _customByCode.TryGetValue(customCode, out custom);
                    }
                    return custom == null ? typeof(byte[]) : custom.type;
                default:
                    throw new InvalidDataException("Unknown type code " + code);
            }
        }

        private static void WriteContent(BinaryWriter w, Type type, object value)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                value = Convert.ChangeType(value, type);
            }
            if (type == typeof(object)) { WriteValue(w, value); }
            else if (type == typeof(byte)) { w.Write((byte)value); }
            else if (type == typeof(bool)) { w.Write((bool)value); }
            else if (type == typeof(short)) { w.Write((short)value); }
            else if (type == typeof(int)) { w.Write((int)value); }
            else if (type == typeof(long)) { w.Write((long)value); }
            else if (type == typeof(float)) { w.Write((float)value); }
            else if (type == typeof(double)) { w.Write((double)value); }
            else if (type == typeof(string)) { WriteString(w, (string)value); }
            else if (type == typeof(Hashtable))
            {
                Hashtable table = (Hashtable)value;
                if (table == null)
                {
                    w.Write(-1);
                    return;
                }
                w.Write(table.Count);
                foreach (KeyValuePair<object, object> pair in table)
                {
                    WriteValue(w, pair.Key);
                    WriteValue(w, pair.Value);
                }
            }
            else if (type.IsArray)
            {
                Array array = (Array)value;
                if (array == null)
                {
                    w.Write(-1);
                    return;
                }
                w.Write(array.Length);
                if (array is byte[] bytes)
                {
                    w.Write(bytes);
                    return;
                }
                Type elementType = type.GetElementType();
                for (int i = 0; i < array.Length; i++)
                {
                    WriteContent(w, elementType, array.GetValue(i));
                }
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dictionary = (IDictionary)value;
                if (dictionary == null)
                {
                    w.Write(-1);
                    return;
                }
                Type[] args = type.GetGenericArguments();
                w.Write(dictionary.Count);
                foreach (DictionaryEntry entry in dictionary)
                {
                    WriteContent(w, args[0], entry.Key);
                    WriteContent(w, args[1], entry.Value);
                }
            }
            else
            {
                CustomType custom;
                lock (_customByType)
                {
                    custom = _customByType[type];
                }
                byte[] bytes = value == null ? null : custom.serialize(value);
                w.Write(bytes == null ? -1 : bytes.Length);
                if (bytes != null)
                {
                    w.Write(bytes);
                }
            }
        }

        private static object ReadContent(BinaryReader r, Type type)
        {
            if (type == typeof(object)) { return ReadValue(r); }
            if (type == typeof(byte)) { return r.ReadByte(); }
            if (type == typeof(bool)) { return r.ReadBoolean(); }
            if (type == typeof(short)) { return r.ReadInt16(); }
            if (type == typeof(int)) { return r.ReadInt32(); }
            if (type == typeof(long)) { return r.ReadInt64(); }
            if (type == typeof(float)) { return r.ReadSingle(); }
            if (type == typeof(double)) { return r.ReadDouble(); }
            if (type == typeof(string)) { return ReadString(r); }
            int count = r.ReadInt32();
            if (count < 0)
            {
                return null;
            }
            if (type == typeof(Hashtable))
            {
                Hashtable table = new Hashtable();
                for (int i = 0; i < count; i++)
                {
                    object key = ReadValue(r);
                    table[key] = ReadValue(r);
                }
                return table;
            }
            if (type == typeof(byte[]))
            {
                return r.ReadBytes(count);
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, count);
                for (int i = 0; i < count; i++)
                {
                    array.SetValue(ReadContent(r, elementType), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = type.GetGenericArguments();
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    object key = ReadContent(r, args[0]);
                    dictionary[key] = ReadContent(r, args[1]);
                }
                return dictionary;
            }
            CustomType custom;
            lock (_customByType)
            {
                custom = _customByType[type];
            }
            return custom.deserialize(r.ReadBytes(count));
        }

        private static void WriteString(BinaryWriter w, string value)
        {
            if (value == null)
            {
                w.Write(-1);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            w.Write(bytes.Length);
            w.Write(bytes);
        }

        private static string ReadString(BinaryReader r)
        {
            int length = r.ReadInt32();
            return length < 0 ? null : Encoding.UTF8.GetString(r.ReadBytes(length));
        }
    }
}
