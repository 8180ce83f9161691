/*
 * Holds a single bool as a typed value and converts other typed values into it. The object-based
 * getter boxes the bool, and the object-based setter runs any object through Convert.ToBoolean.
 * Combine overwrites this value from another typed value of a supported kind after copying that
 * value's type. Clone makes a separate instance with the same bool and value type.
 */
using System;

internal sealed class BooleanValue : TypedValueBase
{
    public bool GetValue()
    {
        return _value;
    }

    public void SetValue(bool o)
    {
        this._value = o;
    }

    public override object GetValue15()
    {
        return this.GetValue();
    }

    /// <summary>
    /// Convert.ToBoolean turns a nonzero number into true (2 gives true, 0 gives false) and null
    /// into false. It accepts the strings True and False in any case; any other string throws
    /// FormatException.
    /// </summary>
    public override void SetValue14(object o)
    {
        this.SetValue(System.Convert.ToBoolean(o));
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Boolean;
    }

    /// <summary>
    /// The result depends only on msg, not on the current value: combining a false value with an
    /// Int of 5 gives true. The method returns this instance, not a new one.
    /// </summary>
    public override TypedValueBase Combine(TypedValueBase msg)
    {
        // The value type is copied before the switch, so it has already changed when an
        // unsupported kind makes the method throw.
        this.SetValueType(msg.GetValueType());
        // Each case casts msg to the class that matches its descriptor; if the descriptor and the
        // actual class disagree, the cast throws InvalidCastException.
        switch (msg.ToDescriptor())
        {
            case ValueKind.Boolean:
                {
                    this.SetValue(((BooleanValue)(object)msg).GetValue());
                    break;
                }

            case ValueKind.Int:
                {
                    this.SetValue(System.Convert.ToBoolean(((IntValue)(object)msg).GetValue()));
                    break;
                }

            case ValueKind.Long:
                {
                    this.SetValue(System.Convert.ToBoolean(((LongValue)(object)msg).GetLongValue()));
                    break;
                }

            case ValueKind.BoolItem:
                {
                    this.SetValue(System.Convert.ToBoolean(((BoolItem)(object)msg).GetValue()));
                    break;
                }

            case ValueKind.UInt:
                {
                    this.SetValue(System.Convert.ToBoolean(((UintValue)(object)msg).GetValue()));
                    break;
                }

            case ValueKind.Double:
                {
                    // A double converts to true for any nonzero value, so 0.5 gives true and only
                    // 0.0 gives false.
                    this.SetValue(System.Convert.ToBoolean(((DoubleValue)(object)msg).GetDoubleValue()));
                    break;
                }

            case ValueKind.UShort:
                {
                    this.SetValue(System.Convert.ToBoolean(((UShortValue)(object)msg).GetStoredValue()));
                    break;
                }

            case ValueKind.IntPtr:
                {
                    this.SetValue(System.Convert.ToBoolean((long)((IntPtrValue)(object)msg).GetValue()));
                    break;
                }

            case ValueKind.UIntPtr:
                {
                    this.SetValue(System.Convert.ToBoolean((ulong)((UIntPtrValue)(object)msg).GetValue()));
                    break;
                }

            case ValueKind.ObjectHandle:
                {
                    this.SetValue(System.Convert.ToBoolean(((ObjectHandle)(object)msg).GetValue()));
                    break;
                }

            case ValueKind.Char:
                {
                    this.SetValue(System.Convert.ToBoolean((int)((CharValue)(object)msg).GetChar()));
                    break;
                }

            case ValueKind.Byte:
                {
                    this.SetValue(System.Convert.ToBoolean(((ByteValue)(object)msg).GetValue14()));
                    break;
                }

            case ValueKind.Enum:
                {
                    this.SetValue(System.Convert.ToBoolean((object)((EnumValue)(object)msg).GetEnumValue()));
                    break;
                }

            default:
                {
                    // Any kind without a case ends here, and this value keeps its old bool.
                    throw (new ArgumentOutOfRangeException());
                }
        }
        return ((TypedValueBase)(this));
    }

    public override TypedValueBase Clone()
    {
        BooleanValue copy = (BooleanValue)(new BooleanValue());
        copy.SetValue((bool)(this._value));
        // The value type is copied along with the bool, so the copy matches the original in both.
        copy.SetValueType(this.GetValueType());
        return ((TypedValueBase)(copy));
    }

    private bool _value;
}
