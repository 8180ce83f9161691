/// <summary>
/// Kind of value a TypedValueBase holds; Combine switches on it to pick the cast of the other
/// value. Several kinds stand under a second name: the value classes' names where they differ
/// from the kind (BoolItem holds a short, DoubleItem a ulong, CharItem an sbyte, ObjectHandle an
/// object).
/// </summary>
internal enum ValueKind
{
    Boolean,
    Byte,
    SByte,
    Short,
    UShort,
    Int,
    UInt,
    Long,
    ULong,
    Char,
    Float,
    Double,
    IntPtr,
    UIntPtr,
    Enum,
    Object,
    String,
    Array,
    ArrayElement,
    Struct,
    Counter,
    EntityState,
    Bool = Boolean,
    BoolItem = Short,
    DoubleItem = ULong,
    CharItem = SByte,
    ObjectHandle = Object,
    Handle = Object,
    Class = Object
}
