/*
 * Holds a boxed value-type instance or null as a TypedValueBase, and reports itself as a Struct
 * kind. Combine copies another value's type and contents into this one. Depending on the other
 * value's kind, it either writes field by field into the existing box or replaces the value
 * outright. Clone makes an independent box with the same type.
 */
using System;

internal sealed class BoxedValue : TypedValueBase
{
  /// <summary>
  /// Only null or a boxed value type; the constructor and SetValue13 both throw ArgumentException
  /// for anything else.
  /// </summary>
  private object value;

  public BoxedValue (object initialValue)
  {
    if (initialValue != null && !(initialValue is ValueType))
    {
      throw new ArgumentException();
    }
    this.value = initialValue;
  }

  public object GetValue13 ()
  {
    return this.value;
  }

  public void SetValue13 (object newValue)
  {
    if (newValue != null && !(newValue is ValueType))
    {
      throw new ArgumentException();
    }
    this.value = newValue;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override object GetValue15 ()
  {
    return this.GetValue13();
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override void SetValue14 (object newValue)
  {
    this.SetValue13(newValue);
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override ValueKind ToDescriptor ()
  {
    return ValueKind.Struct;
  }

  public override TypedValueBase Combine (TypedValueBase other)
  {
    this.SetValueType(other.GetValueType());
    switch (other.ToDescriptor())
    {
    case ValueKind.Struct:
      if (this.GetValue13() != null)
      {
        object obj = ((BoxedValue)other).GetValue13();
        Type type = this.GetValue13().GetType();
        // The field-by-field copy mutates the box held here in place, so anything sharing this box
        // sees the change. Primitives and enums skip this path: a held int 5 combined with 7 is
        // simply replaced by 7.
        if (obj != null && !type.IsPrimitive && !type.IsEnum && type.IsAssignableFrom(obj.GetType()))
        {
          System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.GetField | System.Reflection.BindingFlags.SetField);
          for (int i = 0; i < fields.Length; i++)
          {
            System.Reflection.FieldInfo fieldInfo = fields[i];
            fieldInfo.SetValue(this.GetValue13(), fieldInfo.GetValue(obj));
          }
        }
        else
        {
          this.SetValue13(obj);
        }
      }
      else
      {
        this.SetValue13(((BoxedValue)other).GetValue13());
      }
      break;
    case ValueKind.Class:
      // The handle's value passes through SetValue13, so it must be null or a value type.
      this.SetValue13(((ObjectHandle)other).GetValue());
      break;
    default:
      this.SetValue13(other.GetValue15());
      break;
    }
    return this;
  }

  public override TypedValueBase Clone ()
  {
    // The clone gets its own box, so Combine's field writes on a clone do not reach its source.
    BoxedValue copy = new BoxedValue(System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(this.value));
    copy.SetValueType(this.GetValueType());
    return copy;
  }
}
