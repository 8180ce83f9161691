namespace PlayerEvriVex.Internal {
public abstract partial class Channel {
public partial class identifier236 : IProtobufMessage {
/// <summary>
/// Every non-null entry of the list is written as its own field 1 record, so the list order is the
/// order on the wire. Null entries are skipped silently, and an empty or null list writes nothing.
/// </summary>
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (identifier237 != null && identifier237.Count > 0) {
foreach (Channel.identifier239 item in identifier237) {
if (item != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
// LoadExisting is written only when true. A false value and an absent field decode to the same
// thing.
if (identifier238 != false) {
writer.WriteTag(2, WireType.Varint);
writer.WriteBool(identifier238);
}
}
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
// The loop reads field headers until the reader reports no more, so fields can arrive in any
// order. A scalar field that is repeated keeps its last value.
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.LengthDelimited) {
// The list is created lazily. A message with no field 1 records leaves it null rather than empty,
// so callers must accept both.
if (identifier237 == null) {
identifier237 = new System.Collections.Generic.List<Channel.identifier239>();
}
identifier237.Add(reader.ReadMessage<Channel.identifier239>(new Channel.identifier239()));
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Objects");
}
break;
case 2:
if (wireType == WireType.Varint) {
identifier238 = reader.ReadBool();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "LoadExisting");
}
break;
// Unknown field numbers are skipped instead of rejected. This lets newer senders add fields
// without breaking this reader.
default:
reader.Skip(field, wireType);
break;
}
}
}
/// <summary>
/// The size is cached against the identity of sizeCacheId, not its value. Passing the same object
/// again returns the stored size even if fields changed since then, so every new serialization pass
/// must use a new id object.
/// </summary>
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (identifier237 != null && identifier237.Count > 0) {
foreach (Channel.identifier239 item in identifier237) {
if (item != null) {
// Each entry adds its own tag plus the nested message size, and the nested size is computed with
// the same cache id. This must match Serialize exactly, including skipping null items, or the
// length prefixes will be wrong.
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
if (identifier238 != false) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(identifier238);
}
// The id is stored only after the full sum is computed. An exception from a nested size therefore
// never leaves a stale cached size behind.
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// One object to load or create, made of a table name, a key and a list of named properties. Null
/// strings are omitted from the wire entirely, while an empty string is still written.
/// </summary>
public class identifier239 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private string table;
private string key;
private System.Collections.Generic.List<Channel.identifier243> properties;
public string identifier240 { get {
return table;
} set {
table = value;
}}
public string identifier241 { get {
return key;
} set {
key = value;
}}
public System.Collections.Generic.List<Channel.identifier243> identifier242 { get {
return properties;
} set {
properties = value;
}}
/// <summary>
/// The order of writes here follows the field numbers 1, 2, 3 that Deserialize switches on.
/// </summary>
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (identifier240 != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteString(identifier240);
}
if (identifier241 != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteString(identifier241);
}
if (identifier242 != null && identifier242.Count > 0) {
foreach (Channel.identifier243 item in identifier242) {
if (item != null) {
writer.WriteTag(3, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
}
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.LengthDelimited) {
identifier240 = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Table");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
identifier241 = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "Key");
}
break;
case 3:
if (wireType == WireType.LengthDelimited) {
if (identifier242 == null) {
identifier242 = new System.Collections.Generic.List<Channel.identifier243>();
}
identifier242.Add(reader.ReadMessage<Channel.identifier243>(new Channel.identifier243()));
} else {
throw new ProtobufException.InvalidProtobufStream(3, "Properties");
}
break;
default:
reader.Skip(field, wireType);
break;
}
}
}
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (identifier240 != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier240);
}
if (identifier241 != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier241);
}
if (identifier242 != null && identifier242.Count > 0) {
foreach (Channel.identifier243 item in identifier242) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// A single named property. Name and value are both optional on the wire, so a decoded instance may
/// have either one still null.
/// </summary>
public class identifier243 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private string name;
private Channel.identifier246 propertyValue;
public string identifier244 { get {
return name;
} set {
name = value;
}}
public Channel.identifier246 identifier245 { get {
return propertyValue;
} set {
propertyValue = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (identifier244 != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteString(identifier244);
}
// The value is a nested message, length-prefixed with the size from CalculateSize. That size must
// therefore be computed with this same sizeCacheId before or during writing.
if (identifier245 != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteMessage(identifier245, sizeCacheId);
}
}
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.LengthDelimited) {
identifier244 = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Name");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
identifier245 = reader.ReadMessage<Channel.identifier246>(new Channel.identifier246());
} else {
throw new ProtobufException.InvalidProtobufStream(2, "Value");
}
break;
default:
reader.Skip(field, wireType);
break;
}
}
}
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (identifier244 != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier244);
}
if (identifier245 != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(identifier245, sizeCacheId);
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// A tagged value. The type field is written as a varint of the enum, and each payload field is
/// written only when it differs from the default. A value of 0, false or 0.0 is therefore
/// indistinguishable from absent, and the type field is what tells a reader which payload to use.
/// </summary>
public class identifier246 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private Channel.identifier269 valueType;
private string stringValue;
private int intValue;
private uint uintValue;
private long longValue;
private bool boolValue;
private float floatValue;
private double doubleValue;
private byte[] byteArrayValue;
private long dateTimeValue;
private System.Collections.Generic.List<Channel.identifier259> arrayProperties;
private System.Collections.Generic.List<Channel.identifier243> objectProperties;
public Channel.identifier269 identifier247 { get {
return valueType;
} set {
valueType = value;
}}
public string identifier248 { get {
return stringValue;
} set {
stringValue = value;
}}
public int identifier249 { get {
return intValue;
} set {
intValue = value;
}}
public uint identifier250 { get {
return uintValue;
} set {
uintValue = value;
}}
public long identifier251 { get {
return longValue;
} set {
longValue = value;
}}
public bool identifier252 { get {
return boolValue;
} set {
boolValue = value;
}}
public float identifier253 { get {
return floatValue;
} set {
floatValue = value;
}}
public double identifier254 { get {
return doubleValue;
} set {
doubleValue = value;
}}
public byte[] identifier255 { get {
return byteArrayValue;
} set {
byteArrayValue = value;
}}
public long identifier256 { get {
return dateTimeValue;
} set {
dateTimeValue = value;
}}
public System.Collections.Generic.List<Channel.identifier259> identifier257 { get {
return arrayProperties;
} set {
arrayProperties = value;
}}
public System.Collections.Generic.List<Channel.identifier243> identifier258 { get {
return objectProperties;
} set {
objectProperties = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
// The Null type is the default and is not written. A decoded value with no field 1 therefore reads
// back as Null.
if (identifier247 != Channel.identifier269.Null) {
writer.WriteTag(1, WireType.Varint);
writer.WriteInt32((int)(identifier247));
}
if (identifier248 != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteString(identifier248);
}
if (identifier249 != 0) {
writer.WriteTag(3, WireType.Varint);
writer.WriteInt32(identifier249);
}
if (identifier250 != 0) {
writer.WriteTag(4, WireType.Varint);
writer.WriteUInt32(identifier250);
}
if (identifier251 != 0) {
writer.WriteTag(5, WireType.Varint);
writer.WriteInt64(identifier251);
}
if (identifier252 != false) {
writer.WriteTag(6, WireType.Varint);
writer.WriteBool(identifier252);
}
// The comparison uses float equality. Negative zero compares equal to 0, so it is omitted and
// decodes as positive zero. NaN is not equal to 0, so it is always written.
if (identifier253 != 0) {
writer.WriteTag(7, WireType.Fixed32);
writer.WriteFloat(identifier253);
}
if (identifier254 != 0) {
writer.WriteTag(8, WireType.Fixed64);
writer.WriteDouble(identifier254);
}
if (identifier255 != null) {
writer.WriteTag(9, WireType.LengthDelimited);
writer.WriteBytes(identifier255);
}
// The DateTime payload is a plain int64 varint, stored the same way as Long in field 5. Only the
// field number distinguishes the two.
if (identifier256 != 0) {
writer.WriteTag(10, WireType.Varint);
writer.WriteInt64(identifier256);
}
// Array properties and object properties may both be present at once. Nothing here enforces that
// only the payload matching the type is set.
if (identifier257 != null && identifier257.Count > 0) {
foreach (Channel.identifier259 item in identifier257) {
if (item != null) {
writer.WriteTag(11, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
if (identifier258 != null && identifier258.Count > 0) {
foreach (Channel.identifier243 item in identifier258) {
if (item != null) {
writer.WriteTag(12, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
}
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.Varint) {
// The int is cast straight to the enum without range checking. An unknown numeric type from the
// wire is kept as an undefined enum value.
identifier247 = ((Channel.identifier269)(reader.ReadInt32()));
} else {
throw new ProtobufException.InvalidProtobufStream(1, "ValueType");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
identifier248 = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "String");
}
break;
case 3:
if (wireType == WireType.Varint) {
identifier249 = reader.ReadInt32();
} else {
throw new ProtobufException.InvalidProtobufStream(3, "Int");
}
break;
case 4:
if (wireType == WireType.Varint) {
identifier250 = reader.ReadUInt32();
} else {
throw new ProtobufException.InvalidProtobufStream(4, "UInt");
}
break;
case 5:
if (wireType == WireType.Varint) {
identifier251 = reader.ReadInt64();
} else {
throw new ProtobufException.InvalidProtobufStream(5, "Long");
}
break;
case 6:
if (wireType == WireType.Varint) {
identifier252 = reader.ReadBool();
} else {
throw new ProtobufException.InvalidProtobufStream(6, "Bool");
}
break;
case 7:
if (wireType == WireType.Fixed32) {
identifier253 = reader.ReadFloat();
} else {
throw new ProtobufException.InvalidProtobufStream(7, "Float");
}
break;
case 8:
if (wireType == WireType.Fixed64) {
identifier254 = reader.ReadDouble();
} else {
throw new ProtobufException.InvalidProtobufStream(8, "Double");
}
break;
case 9:
if (wireType == WireType.LengthDelimited) {
identifier255 = reader.ReadBytes();
} else {
throw new ProtobufException.InvalidProtobufStream(9, "ByteArray");
}
break;
case 10:
if (wireType == WireType.Varint) {
identifier256 = reader.ReadInt64();
} else {
throw new ProtobufException.InvalidProtobufStream(10, "DateTime");
}
break;
case 11:
if (wireType == WireType.LengthDelimited) {
if (identifier257 == null) {
identifier257 = new System.Collections.Generic.List<Channel.identifier259>();
}
identifier257.Add(reader.ReadMessage<Channel.identifier259>(new Channel.identifier259()));
} else {
throw new ProtobufException.InvalidProtobufStream(11, "ArrayProperties");
}
break;
case 12:
if (wireType == WireType.LengthDelimited) {
if (identifier258 == null) {
identifier258 = new System.Collections.Generic.List<Channel.identifier243>();
}
identifier258.Add(reader.ReadMessage<Channel.identifier243>(new Channel.identifier243()));
} else {
throw new ProtobufException.InvalidProtobufStream(12, "ObjectProperties");
}
break;
default:
reader.Skip(field, wireType);
break;
}
}
}
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (identifier247 != Channel.identifier269.Null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size((int)(identifier247));
}
if (identifier248 != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier248);
}
if (identifier249 != 0) {
size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(identifier249);
}
if (identifier250 != 0) {
size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetUInt32Size(identifier250);
}
if (identifier251 != 0) {
size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetInt64Size(identifier251);
}
if (identifier252 != false) {
size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetBoolSize(identifier252);
}
if (identifier253 != 0) {
size += ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetFloatSize(identifier253);
}
if (identifier254 != 0) {
size += ProtobufSizeCalculator.GetTagSize(8) + ProtobufSizeCalculator.GetDoubleSize(identifier254);
}
if (identifier255 != null) {
size += ProtobufSizeCalculator.GetTagSize(9) + ProtobufSizeCalculator.GetBytesSize(identifier255);
}
if (identifier256 != 0) {
size += ProtobufSizeCalculator.GetTagSize(10) + ProtobufSizeCalculator.GetInt64Size(identifier256);
}
if (identifier257 != null && identifier257.Count > 0) {
foreach (Channel.identifier259 item in identifier257) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(11) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
if (identifier258 != null && identifier258.Count > 0) {
foreach (Channel.identifier243 item in identifier258) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(12) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// One element of an array property: a position and a nested value. Index 0 is not written, so a
/// missing index decodes as 0.
/// </summary>
public class identifier259 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private int index;
private Channel.identifier246 itemValue;
public int identifier260 { get {
return index;
} set {
index = value;
}}
public Channel.identifier246 identifier261 { get {
return itemValue;
} set {
itemValue = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (identifier260 != 0) {
writer.WriteTag(1, WireType.Varint);
writer.WriteInt32(identifier260);
}
if (identifier261 != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteMessage(identifier261, sizeCacheId);
}
}
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.Varint) {
identifier260 = reader.ReadInt32();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Index");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
identifier261 = reader.ReadMessage<Channel.identifier246>(new Channel.identifier246());
} else {
throw new ProtobufException.InvalidProtobufStream(2, "Value");
}
break;
default:
reader.Skip(field, wireType);
break;
}
}
}
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (identifier260 != 0) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(identifier260);
}
if (identifier261 != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(identifier261, sizeCacheId);
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// The response list of objects. It has a single field, so an if/else replaces the switch, with the
/// same rules for skipping unknown fields and lazily creating the list.
/// </summary>
public class identifier262 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private System.Collections.Generic.List<Channel.identifier264> objects;
public System.Collections.Generic.List<Channel.identifier264> identifier263 { get {
return objects;
} set {
objects = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (identifier263 != null && identifier263.Count > 0) {
foreach (Channel.identifier264 item in identifier263) {
if (item != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
}
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
if (fieldNumber == 1) {
if (wireType == WireType.LengthDelimited) {
if (identifier263 == null) {
identifier263 = new System.Collections.Generic.List<Channel.identifier264>();
}
identifier263.Add(reader.ReadMessage<Channel.identifier264>(new Channel.identifier264()));
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Objects");
}
} else {
reader.Skip(field, wireType);
}
}
}
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (identifier263 != null && identifier263.Count > 0) {
foreach (Channel.identifier264 item in identifier263) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// A returned object: key, version string, properties and a creator number. A creator of 0 is
/// omitted and reads back as 0.
/// </summary>
public class identifier264 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private string key;
private string version;
private System.Collections.Generic.List<Channel.identifier243> properties;
private uint creator;
public string identifier265 { get {
return key;
} set {
key = value;
}}
public string identifier266 { get {
return version;
} set {
version = value;
}}
public System.Collections.Generic.List<Channel.identifier243> identifier267 { get {
return properties;
} set {
properties = value;
}}
public uint identifier268 { get {
return creator;
} set {
creator = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (identifier265 != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteString(identifier265);
}
if (identifier266 != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteString(identifier266);
}
if (identifier267 != null && identifier267.Count > 0) {
foreach (Channel.identifier243 item in identifier267) {
if (item != null) {
writer.WriteTag(3, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
if (identifier268 != 0) {
writer.WriteTag(4, WireType.Varint);
writer.WriteUInt32(identifier268);
}
}
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.LengthDelimited) {
identifier265 = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Key");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
identifier266 = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "Version");
}
break;
case 3:
if (wireType == WireType.LengthDelimited) {
if (identifier267 == null) {
identifier267 = new System.Collections.Generic.List<Channel.identifier243>();
}
identifier267.Add(reader.ReadMessage<Channel.identifier243>(new Channel.identifier243()));
} else {
throw new ProtobufException.InvalidProtobufStream(3, "Properties");
}
break;
case 4:
if (wireType == WireType.Varint) {
identifier268 = reader.ReadUInt32();
} else {
throw new ProtobufException.InvalidProtobufStream(4, "Creator");
}
break;
default:
reader.Skip(field, wireType);
break;
}
}
}
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (identifier265 != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(identifier265);
}
if (identifier266 != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(identifier266);
}
if (identifier267 != null && identifier267.Count > 0) {
foreach (Channel.identifier243 item in identifier267) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
if (identifier268 != 0) {
size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetUInt32Size(identifier268);
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// A reusable request wrapper for method id 82. Objects and LoadExisting are read at call time, so
/// changing them between calls changes the next request.
/// </summary>
public abstract class identifier270<T> {
public Channel Channel;
private bool inUse;
private Callback<T> onSuccess;
public System.Collections.Generic.List<Channel.identifier239> Objects;
public bool LoadExisting;
public T Call() {
return Convert(Channel.Call<Channel.identifier236, Channel.identifier262, PlayerIOError>(82, new Channel.identifier236 {
identifier237 = Objects,
identifier238 = LoadExisting
}));
}
public abstract T Convert(Channel.identifier262 output);
/// <summary>
/// Only one asynchronous call per instance is allowed. The inUse flag is set before sending and is
/// never cleared in the code here, so a second CallAsync on the same instance throws even after the
/// first one completes.
/// </summary>
public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
if (!inUse) {
inUse = true;
this.onSuccess = onSuccess;
Channel.Call<Channel.identifier236, Channel.identifier262, PlayerIOError>(82, new Channel.identifier236 {
identifier237 = Objects,
identifier238 = LoadExisting
}, new Callback<Channel.identifier262>(success), onError);
} else {
throw new System.Exception("Caller already in use");
}
}
/// <summary>
/// The conversion runs before the null check, so Convert is always invoked even when no success
/// callback was given.
/// </summary>
private void success(Channel.identifier262 output) {
T convertedOutput = Convert(output);
if (onSuccess != null) {
onSuccess(convertedOutput);
}
}
}
public partial class identifier271 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private System.Collections.Generic.List<Channel.identifier264> objects;
public System.Collections.Generic.List<Channel.identifier264> identifier272 { get {
return objects;
} set {
objects = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (identifier272 != null && identifier272.Count > 0) {
foreach (Channel.identifier264 item in identifier272) {
if (item != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
}
}
}
}
