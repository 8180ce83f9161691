/*
 * Defines the protobuf messages for a create-objects request and its reply, plus a caller that
 * sends the request over a Channel. Each message writes only fields that differ from their default
 * and skips null list entries. On reading, each message accepts fields in any order, appends
 * repeated entries, skips unknown field numbers and throws when a known field arrives with the
 * wrong wire type. Size calculation caches its result against a caller-supplied token, and that
 * token is passed down to nested messages. CreateObjectsCaller wraps Objects and LoadExisting in a
 * CreateObjectsArgs, calls the channel, and hands the CreateObjectsOutput to a subclass's Convert.
 */
namespace PlayerEvriVex.Internal {
public abstract partial class Channel {
public partial class CreateObjectsArgs : IProtobufMessage {
/// <summary>
/// Writes one field-1 entry per non-null NewBigDBObject, in list order, so a null or empty list
/// produces no field 1 at all, and a list of [a, null, b] writes two entries.
/// </summary>
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (Objects != null && Objects.Count > 0) {
foreach (Channel.NewBigDBObject item in Objects) {
if (item != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
// False is the default, so it is omitted and a reader that never sees field 2 ends up with false
// anyway.
if (LoadExisting != false) {
writer.WriteTag(2, WireType.Varint);
writer.WriteBool(LoadExisting);
}
}
/// <summary>
/// Reads headers until the reader reports no more. A field repeated on the wire keeps the last
/// scalar value and appends list entries, so reading into an instance that already holds Objects
/// adds to them rather than replacing them.
/// </summary>
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.LengthDelimited) {
// The list is created only when the first entry arrives, so a message with no field-1 entries
// leaves Objects null rather than empty.
if (Objects == null) {
Objects = new System.Collections.Generic.List<Channel.NewBigDBObject>();
}
Objects.Add(reader.ReadMessage<Channel.NewBigDBObject>(new Channel.NewBigDBObject()));
} else {
// A known field number with an unexpected wire type is treated as a corrupt stream rather than
// skipped.
throw new ProtobufException.InvalidProtobufStream(1, "Objects");
}
break;
case 2:
if (wireType == WireType.Varint) {
LoadExisting = reader.ReadBool();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "LoadExisting");
}
break;
// Unknown field numbers are skipped, so data from a sender with extra fields still parses.
default:
reader.Skip(field, wireType);
break;
}
}
}
/// <summary>
/// Adds, for each field that Serialize would write, its tag size plus its value size, so the result
/// matches what Serialize emits.
/// </summary>
public int CalculateSize(object sizeCacheId) {
// The token is compared by reference. Reusing the same token after changing a field returns the
// old size, so a new token is needed for each pass over changed data.
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (Objects != null && Objects.Count > 0) {
foreach (Channel.NewBigDBObject item in Objects) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
if (LoadExisting != false) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetBoolSize(LoadExisting);
}
// The token and size are stored only after the full sum, and nested messages were sized with the
// same token, so one pass computes each message's size once.
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// An object to be created, with a table name, a key and a list of named properties. Fields 1 and 2
/// are written only when non-null, so an empty string is still sent while null is not.
/// </summary>
public class NewBigDBObject : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private string table;
private string key;
private System.Collections.Generic.List<Channel.ObjectProperty> properties;
public string Table { get {
return table;
} set {
table = value;
}}
public string Key { get {
return key;
} set {
key = value;
}}
public System.Collections.Generic.List<Channel.ObjectProperty> Properties { get {
return properties;
} set {
properties = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (Table != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteString(Table);
}
if (Key != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteString(Key);
}
// Null properties are skipped on write and in CalculateSize alike, which keeps the two in
// agreement.
if (Properties != null && Properties.Count > 0) {
foreach (Channel.ObjectProperty item in Properties) {
if (item != null) {
writer.WriteTag(3, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
}
/// <summary>
/// Field 3 entries are appended in wire order into a list created on first use. Table and Key keep
/// the last value seen.
/// </summary>
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.LengthDelimited) {
Table = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Table");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
Key = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "Key");
}
break;
case 3:
if (wireType == WireType.LengthDelimited) {
if (Properties == null) {
Properties = new System.Collections.Generic.List<Channel.ObjectProperty>();
}
Properties.Add(reader.ReadMessage<Channel.ObjectProperty>(new Channel.ObjectProperty()));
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
/// <summary>
/// Mirrors Serialize field by field. For example, with Table set, Key null and two properties, the
/// sum is the field-1 term plus two field-3 terms.
/// </summary>
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (Table != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Table);
}
if (Key != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Key);
}
if (Properties != null && Properties.Count > 0) {
foreach (Channel.ObjectProperty item in Properties) {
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
/// One named property whose value is a nested ValueObject. Either part may be null, and a null part
/// is simply not written.
/// </summary>
public class ObjectProperty : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private string name;
private Channel.ValueObject propertyValue;
public string Name { get {
return name;
} set {
name = value;
}}
public Channel.ValueObject Value { get {
return propertyValue;
} set {
propertyValue = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (Name != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteString(Name);
}
if (Value != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteMessage(Value, sizeCacheId);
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
Name = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Name");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
// A second field-2 entry replaces the earlier ValueObject with a freshly read one rather than
// merging into it.
Value = reader.ReadMessage<Channel.ValueObject>(new Channel.ValueObject());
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
if (Name != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Name);
}
if (Value != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(Value, sizeCacheId);
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// A tagged value holder. ValueType is written as field 1, and each of the typed slots has its own
/// field number from 2 to 12. The code does not tie the slots to ValueType, so any mix of them is
/// written and read back as set.
/// </summary>
public class ValueObject : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private Channel.ValueType valueType;
private string stringValue;
private int intValue;
private uint uintValue;
private long longValue;
private bool boolValue;
private float floatValue;
private double doubleValue;
private byte[] byteArrayValue;
private long dateTimeValue;
private System.Collections.Generic.List<Channel.ArrayProperty> arrayProperties;
private System.Collections.Generic.List<Channel.ObjectProperty> objectProperties;
public Channel.ValueType ValueType { get {
return valueType;
} set {
valueType = value;
}}
public string StringValue { get {
return stringValue;
} set {
stringValue = value;
}}
public int IntValue { get {
return intValue;
} set {
intValue = value;
}}
public uint UIntValue { get {
return uintValue;
} set {
uintValue = value;
}}
public long LongValue { get {
return longValue;
} set {
longValue = value;
}}
public bool BoolValue { get {
return boolValue;
} set {
boolValue = value;
}}
public float FloatValue { get {
return floatValue;
} set {
floatValue = value;
}}
public double DoubleValue { get {
return doubleValue;
} set {
doubleValue = value;
}}
public byte[] ByteArrayValue { get {
return byteArrayValue;
} set {
byteArrayValue = value;
}}
public long DateTimeValue { get {
return dateTimeValue;
} set {
dateTimeValue = value;
}}
public System.Collections.Generic.List<Channel.ArrayProperty> ArrayProperties { get {
return arrayProperties;
} set {
arrayProperties = value;
}}
public System.Collections.Generic.List<Channel.ObjectProperty> ObjectProperties { get {
return objectProperties;
} set {
objectProperties = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
// The Null member is the default and is not written, so a reader that gets no field 1 leaves
// ValueType at its default.
if (ValueType != Channel.ValueType.Null) {
writer.WriteTag(1, WireType.Varint);
writer.WriteInt32((int)(ValueType));
}
if (StringValue != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteString(StringValue);
}
if (IntValue != 0) {
writer.WriteTag(3, WireType.Varint);
writer.WriteInt32(IntValue);
}
if (UIntValue != 0) {
writer.WriteTag(4, WireType.Varint);
writer.WriteUInt32(UIntValue);
}
if (LongValue != 0) {
writer.WriteTag(5, WireType.Varint);
writer.WriteInt64(LongValue);
}
if (BoolValue != false) {
writer.WriteTag(6, WireType.Varint);
writer.WriteBool(BoolValue);
}
// The comparison treats negative zero as zero, so it is not written, while NaN compares unequal to
// zero and is written as a Fixed32 value.
if (FloatValue != 0) {
writer.WriteTag(7, WireType.Fixed32);
writer.WriteFloat(FloatValue);
}
if (DoubleValue != 0) {
writer.WriteTag(8, WireType.Fixed64);
writer.WriteDouble(DoubleValue);
}
if (ByteArrayValue != null) {
writer.WriteTag(9, WireType.LengthDelimited);
writer.WriteBytes(ByteArrayValue);
}
// Stored and sent as a plain 64-bit integer varint, with zero omitted like the other numeric
// slots.
if (DateTimeValue != 0) {
writer.WriteTag(10, WireType.Varint);
writer.WriteInt64(DateTimeValue);
}
// Nested array entries and object properties are written after all scalar slots, one tagged
// message per non-null entry.
if (ArrayProperties != null && ArrayProperties.Count > 0) {
foreach (Channel.ArrayProperty item in ArrayProperties) {
if (item != null) {
writer.WriteTag(11, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
if (ObjectProperties != null && ObjectProperties.Count > 0) {
foreach (Channel.ObjectProperty item in ObjectProperties) {
if (item != null) {
writer.WriteTag(12, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
}
/// <summary>
/// Each slot accepts exactly one wire type: varint for the integer, boolean and DateTime slots,
/// Fixed32 for float, Fixed64 for double, and length-delimited for string, bytes and nested lists.
/// </summary>
public void Deserialize(ProtobufReader reader) {
int field;
WireType wireType;
while (reader.ReadHeader(out field, out wireType)) {
var fieldNumber = field;
switch(fieldNumber) {
case 1:
if (wireType == WireType.Varint) {
// The integer is cast straight to the enum, so a number with no matching member is kept as is
// rather than rejected.
ValueType = ((Channel.ValueType)(reader.ReadInt32()));
} else {
throw new ProtobufException.InvalidProtobufStream(1, "ValueType");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
StringValue = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "String");
}
break;
case 3:
if (wireType == WireType.Varint) {
IntValue = reader.ReadInt32();
} else {
throw new ProtobufException.InvalidProtobufStream(3, "Int");
}
break;
case 4:
if (wireType == WireType.Varint) {
UIntValue = reader.ReadUInt32();
} else {
throw new ProtobufException.InvalidProtobufStream(4, "UInt");
}
break;
case 5:
if (wireType == WireType.Varint) {
LongValue = reader.ReadInt64();
} else {
throw new ProtobufException.InvalidProtobufStream(5, "Long");
}
break;
case 6:
if (wireType == WireType.Varint) {
BoolValue = reader.ReadBool();
} else {
throw new ProtobufException.InvalidProtobufStream(6, "Bool");
}
break;
case 7:
if (wireType == WireType.Fixed32) {
FloatValue = reader.ReadFloat();
} else {
throw new ProtobufException.InvalidProtobufStream(7, "Float");
}
break;
case 8:
if (wireType == WireType.Fixed64) {
DoubleValue = reader.ReadDouble();
} else {
throw new ProtobufException.InvalidProtobufStream(8, "Double");
}
break;
case 9:
if (wireType == WireType.LengthDelimited) {
ByteArrayValue = reader.ReadBytes();
} else {
throw new ProtobufException.InvalidProtobufStream(9, "ByteArray");
}
break;
case 10:
if (wireType == WireType.Varint) {
DateTimeValue = reader.ReadInt64();
} else {
throw new ProtobufException.InvalidProtobufStream(10, "DateTime");
}
break;
case 11:
if (wireType == WireType.LengthDelimited) {
if (ArrayProperties == null) {
ArrayProperties = new System.Collections.Generic.List<Channel.ArrayProperty>();
}
ArrayProperties.Add(reader.ReadMessage<Channel.ArrayProperty>(new Channel.ArrayProperty()));
} else {
throw new ProtobufException.InvalidProtobufStream(11, "ArrayProperties");
}
break;
case 12:
if (wireType == WireType.LengthDelimited) {
if (ObjectProperties == null) {
ObjectProperties = new System.Collections.Generic.List<Channel.ObjectProperty>();
}
ObjectProperties.Add(reader.ReadMessage<Channel.ObjectProperty>(new Channel.ObjectProperty()));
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
/// <summary>
/// Uses the same skip-if-default tests as Serialize. For example, a value with ValueType set,
/// IntValue 5 and everything else at its default sums only the field-1 and field-3 terms.
/// </summary>
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (ValueType != Channel.ValueType.Null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size((int)(ValueType));
}
if (StringValue != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(StringValue);
}
if (IntValue != 0) {
size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetInt32Size(IntValue);
}
if (UIntValue != 0) {
size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetUInt32Size(UIntValue);
}
if (LongValue != 0) {
size += ProtobufSizeCalculator.GetTagSize(5) + ProtobufSizeCalculator.GetInt64Size(LongValue);
}
if (BoolValue != false) {
size += ProtobufSizeCalculator.GetTagSize(6) + ProtobufSizeCalculator.GetBoolSize(BoolValue);
}
if (FloatValue != 0) {
size += ProtobufSizeCalculator.GetTagSize(7) + ProtobufSizeCalculator.GetFloatSize(FloatValue);
}
if (DoubleValue != 0) {
size += ProtobufSizeCalculator.GetTagSize(8) + ProtobufSizeCalculator.GetDoubleSize(DoubleValue);
}
if (ByteArrayValue != null) {
size += ProtobufSizeCalculator.GetTagSize(9) + ProtobufSizeCalculator.GetBytesSize(ByteArrayValue);
}
if (DateTimeValue != 0) {
size += ProtobufSizeCalculator.GetTagSize(10) + ProtobufSizeCalculator.GetInt64Size(DateTimeValue);
}
if (ArrayProperties != null && ArrayProperties.Count > 0) {
foreach (Channel.ArrayProperty item in ArrayProperties) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(11) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
if (ObjectProperties != null && ObjectProperties.Count > 0) {
foreach (Channel.ObjectProperty item in ObjectProperties) {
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
/// One element of an array value: its position and a nested ValueObject.
/// </summary>
public class ArrayProperty : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private int index;
private Channel.ValueObject itemValue;
public int Index { get {
return index;
} set {
index = value;
}}
public Channel.ValueObject Value { get {
return itemValue;
} set {
itemValue = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
// Index 0 is omitted like any default, so after a round trip the first element's index reads back
// as 0 without being sent.
if (Index != 0) {
writer.WriteTag(1, WireType.Varint);
writer.WriteInt32(Index);
}
if (Value != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteMessage(Value, sizeCacheId);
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
Index = reader.ReadInt32();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Index");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
// As in ObjectProperty, a repeated field 2 replaces the earlier value.
Value = reader.ReadMessage<Channel.ValueObject>(new Channel.ValueObject());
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
if (Index != 0) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetInt32Size(Index);
}
if (Value != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetMessageSize(Value, sizeCacheId);
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// The reply to a create-objects call, holding the resulting BigDBObject entries under field 1.
/// </summary>
public class CreateObjectsOutput : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private System.Collections.Generic.List<Channel.BigDBObject> objects;
public System.Collections.Generic.List<Channel.BigDBObject> Objects { get {
return objects;
} set {
objects = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (Objects != null && Objects.Count > 0) {
foreach (Channel.BigDBObject item in Objects) {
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
// Only field 1 is known here, so a single test takes the place of a switch. Every other field
// number is skipped.
if (fieldNumber == 1) {
if (wireType == WireType.LengthDelimited) {
if (Objects == null) {
Objects = new System.Collections.Generic.List<Channel.BigDBObject>();
}
Objects.Add(reader.ReadMessage<Channel.BigDBObject>(new Channel.BigDBObject()));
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
if (Objects != null && Objects.Count > 0) {
foreach (Channel.BigDBObject item in Objects) {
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
/// A stored object as returned in the reply, with key, version string, properties and a creator
/// number in fields 1 to 4.
/// </summary>
public class BigDBObject : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private string key;
private string version;
private System.Collections.Generic.List<Channel.ObjectProperty> properties;
private uint creator;
public string Key { get {
return key;
} set {
key = value;
}}
public string Version { get {
return version;
} set {
version = value;
}}
public System.Collections.Generic.List<Channel.ObjectProperty> Properties { get {
return properties;
} set {
properties = value;
}}
public uint Creator { get {
return creator;
} set {
creator = value;
}}
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (Key != null) {
writer.WriteTag(1, WireType.LengthDelimited);
writer.WriteString(Key);
}
if (Version != null) {
writer.WriteTag(2, WireType.LengthDelimited);
writer.WriteString(Version);
}
if (Properties != null && Properties.Count > 0) {
foreach (Channel.ObjectProperty item in Properties) {
if (item != null) {
writer.WriteTag(3, WireType.LengthDelimited);
writer.WriteMessage(item, sizeCacheId);
}
}
}
// Creator 0 is the default and is not sent, so a reader cannot tell 0 apart from an absent
// creator.
if (Creator != 0) {
writer.WriteTag(4, WireType.Varint);
writer.WriteUInt32(Creator);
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
Key = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(1, "Key");
}
break;
case 2:
if (wireType == WireType.LengthDelimited) {
Version = reader.ReadString();
} else {
throw new ProtobufException.InvalidProtobufStream(2, "Version");
}
break;
case 3:
if (wireType == WireType.LengthDelimited) {
if (Properties == null) {
Properties = new System.Collections.Generic.List<Channel.ObjectProperty>();
}
Properties.Add(reader.ReadMessage<Channel.ObjectProperty>(new Channel.ObjectProperty()));
} else {
throw new ProtobufException.InvalidProtobufStream(3, "Properties");
}
break;
case 4:
if (wireType == WireType.Varint) {
Creator = reader.ReadUInt32();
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
/// <summary>
/// Key and Version add their terms only when non-null, null properties add nothing, and Creator
/// adds a term only when it is non-zero.
/// </summary>
public int CalculateSize(object sizeCacheId) {
if (cachedSizeId == sizeCacheId) {
return cachedSize;
}
int size = 0;
if (Key != null) {
size += ProtobufSizeCalculator.GetTagSize(1) + ProtobufSizeCalculator.GetStringSize(Key);
}
if (Version != null) {
size += ProtobufSizeCalculator.GetTagSize(2) + ProtobufSizeCalculator.GetStringSize(Version);
}
if (Properties != null && Properties.Count > 0) {
foreach (Channel.ObjectProperty item in Properties) {
if (item != null) {
size += ProtobufSizeCalculator.GetTagSize(3) + ProtobufSizeCalculator.GetMessageSize(item, sizeCacheId);
}
}
}
if (Creator != 0) {
size += ProtobufSizeCalculator.GetTagSize(4) + ProtobufSizeCalculator.GetUInt32Size(Creator);
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// Subclasses supply Convert to turn the raw reply into T. Callers set Channel, Objects and
/// LoadExisting before calling. The Objects list is assigned into the request by reference, so
/// changes made to it before the request is written affect what is sent.
/// </summary>
public abstract class CreateObjectsCaller<T> {
public Channel Channel;
private bool inUse;
private Callback<T> onSuccess;
public System.Collections.Generic.List<Channel.NewBigDBObject> Objects;
public bool LoadExisting;
/// <summary>
/// The synchronous path passes the request to Channel.Call with the number 82 and converts whatever
/// that call returns. It does not check or set inUse.
/// </summary>
public T Call() {
return Convert(Channel.Call<Channel.CreateObjectsArgs, Channel.CreateObjectsOutput, PlayerIOError>(82, new Channel.CreateObjectsArgs {
Objects = Objects,
LoadExisting = LoadExisting
}));
}
/// <summary>
/// Called on the result of both Call and CallAsync. On the async path it runs even when no success
/// callback was given.
/// </summary>
public abstract T Convert(Channel.CreateObjectsOutput output);
/// <summary>
/// Each async call builds a new CreateObjectsArgs from the current field values. onError goes to
/// the channel unchanged, while success is routed through the private method so that Convert runs
/// first.
/// </summary>
public void CallAsync(Callback<T> onSuccess, Callback<PlayerIOError> onError) {
// The flag is set before the channel call, and nothing shown here clears it, so a second CallAsync
// on the same instance throws.
if (!inUse) {
inUse = true;
this.onSuccess = onSuccess;
Channel.Call<Channel.CreateObjectsArgs, Channel.CreateObjectsOutput, PlayerIOError>(82, new Channel.CreateObjectsArgs {
Objects = Objects,
LoadExisting = LoadExisting
}, new Callback<Channel.CreateObjectsOutput>(success), onError);
} else {
throw new System.Exception("Caller already in use");
}
}
/// <summary>
/// Converts the reply and only then invokes the stored callback. A null onSuccess still lets the
/// conversion run but delivers nothing.
/// </summary>
private void success(Channel.CreateObjectsOutput output) {
T convertedOutput = Convert(output);
if (onSuccess != null) {
onSuccess(convertedOutput);
}
}
}
public partial class identifier271 : IProtobufMessage {
private object cachedSizeId;
private int cachedSize;
private System.Collections.Generic.List<Channel.BigDBObject> objects;
public System.Collections.Generic.List<Channel.BigDBObject> Objects { get {
return objects;
} set {
objects = value;
}}
/// <summary>
/// Writes each non-null BigDBObject as a field-1 entry, in the same layout that CreateObjectsOutput
/// uses for its Objects list.
/// </summary>
public void Serialize(ProtobufWriter writer, object sizeCacheId) {
if (Objects != null && Objects.Count > 0) {
foreach (Channel.BigDBObject item in Objects) {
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
