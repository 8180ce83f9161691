/*
 * Chooses a TypedValueBase wrapper for a value and an optional declared type. An existing wrapper
 * is returned as is, a missing type is taken from the value, and the element type is stripped
 * before a chain of checks, run in a fixed order, picks the wrapper. The enum and other value-type
 * branches build their wrapper from the value and return at once. Every other branch gets the
 * value through SetValue14 when it is not null.
 */
using System;
using System.Runtime.Serialization;

internal static class ValueWrapperFactory
{
    /// <summary>
    /// True for the exact type or any subclass. The equality test is needed because IsSubclassOf is
    /// false for the type itself, so int matches only int, while int[] matches Array.
    /// </summary>
    static bool IsOrDerivesFrom<T>(Type type)
    {
        Type baseType = typeof(T);
        if (type != baseType)
        {
            return type.IsSubclassOf(baseType);
        }

        return true;
    }

    public static TypedValueBase CreateWrapper(object value, Type type)
    {
        TypedValueBase wrapper = value as TypedValueBase;
        if (wrapper != null)
        {
            return wrapper;
        }

        if (type == null)
        {
            // With neither a type nor a value there is nothing to inspect, so an empty
            // ObjectHandle is returned.
            if (value == null)
            {
                return new ObjectHandle();
            }

            type = value.GetType();
        }

        type = TypeSignatureHelper.StripElementType(type);

        if (type == SpecialValues.ObjectType)
        {
            wrapper = new ObjectHandle();
            // Records the runtime type when a plain object declaration holds something more
            // specific.
            if (value != null && value.GetType() != SpecialValues.ObjectType)
            {
                wrapper.SetValueType(value.GetType());
            }
        }
        else if (IsOrDerivesFrom<Array>(type))
        {
            wrapper = new ArrayValue();
        }
        else if (IsOrDerivesFrom<string>(type))
        {
            wrapper = new StringValue();
        }
        else if (IsOrDerivesFrom<IntPtr>(type))
        {
            wrapper = new IntPtrValue();
        }
        else if (IsOrDerivesFrom<UIntPtr>(type))
        {
            wrapper = new UIntPtrValue();
        }
        else if (IsOrDerivesFrom<ulong>(type))
        {
            wrapper = new DoubleItem();
        }
        else if (IsOrDerivesFrom<uint>(type))
        {
            wrapper = new UintValue();
        }
        else if (IsOrDerivesFrom<ushort>(type))
        {
            wrapper = new UShortValue();
        }
        else if (IsOrDerivesFrom<long>(type))
        {
            wrapper = new LongValue();
        }
        else if (IsOrDerivesFrom<int>(type))
        {
            wrapper = new IntValue();
        }
        else if (IsOrDerivesFrom<short>(type))
        {
            wrapper = new BoolItem();
        }
        else if (IsOrDerivesFrom<byte>(type))
        {
            wrapper = new ByteValue();
        }
        else if (IsOrDerivesFrom<sbyte>(type))
        {
            wrapper = new CharItem();
        }
        else if (IsOrDerivesFrom<double>(type))
        {
            wrapper = new DoubleValue();
        }
        else if (IsOrDerivesFrom<float>(type))
        {
            wrapper = new FloatItem();
        }
        else if (IsOrDerivesFrom<bool>(type))
        {
            wrapper = new BooleanValue();
        }
        else if (IsOrDerivesFrom<char>(type))
        {
            wrapper = new CharValue();
        }
        else if (SpecialValues.RequiresHandle(type))
        {
            ObjectHandle handle = new ObjectHandle();
            handle.SetValueType(type);
            wrapper = handle;
        }
        else if (IsOrDerivesFrom<Enum>(type))
        {
            Enum enumValue;
            // Null gives the enum's zero value; otherwise Enum.ToObject converts the value, so the
            // integer 2 becomes the enum value whose underlying number is 2.
            if (value == null)
            {
                enumValue = (Enum)Activator.CreateInstance(type);
            }
            else if (type == SpecialValues.EnumType && value is Enum)
            {
                enumValue = (Enum)value;
            }
            else
            {
                enumValue = (Enum)Enum.ToObject(type, value);
            }

            return new EnumValue(enumValue);
        }
        else if (IsOrDerivesFrom<ValueType>(type))
        {
            if (value == null)
            {
                object instance;
                // Null gives a default instance; SpecialValues.UninitializedType is created
                // without running any constructor.
                if (type == SpecialValues.UninitializedType)
                {
                    instance = FormatterServices.GetSafeUninitializedObject(SpecialValues.UninitializedType);
                }
                else
                {
                    instance = Activator.CreateInstance(type);
                }

                return new BoxedValue(instance);
            }

            if (value.GetType() != type)
            {
                try
                {
                    // Mismatched types are converted first, so an int 3 given for a decimal type
                    // becomes 3m.
                    value = Convert.ChangeType(value, type);
                }
                catch
                {
                    // keep the original value when it cannot be converted
                }
            }

            return new BoxedValue(value);
        }
        else
        {
            // Any remaining type, such as a class, falls back to a plain ObjectHandle.
            wrapper = new ObjectHandle();
        }

        if (value != null)
        {
            wrapper.SetValue14(value);
        }

        return wrapper;
    }
}
