/*
 * Presents a value read from the channel as a DbValue without converting it up front. Type maps
 * the channel's value type onto DbValueType. Each getter checks the channel type itself and reads
 * the matching field, so a mismatch throws the same WrongType error as the in-memory variants.
 * Byte arrays, nested objects and nested arrays are built on first request and cached in fields,
 * so repeated calls return the same instance and edits made through it are kept.
 */
using System;

namespace PlayerEvriVex.Internal
{
    class DbValueBackedByDbValue : DbValue
    {
        Channel.ValueObject value;
        /// <summary>
        /// Private copy of the channel's bytes, made on the first GetBytes call.
        /// </summary>
        byte[] clone;
        DatabaseObject obj;
        DatabaseArray array;

        public DbValueBackedByDbValue(Channel.ValueObject value)
        {
            this.value = value;
        }

        /// <summary>
        /// Recomputed on each read from the wrapped channel value. An unmapped channel type throws
        /// a plain Exception, not a PlayerIOError.
        /// </summary>
        public override DbValueType Type
        {
            get
            {
                switch (value.ValueType)
                {
					case Channel.ValueType.String:
                        return DbValueType.String;
					case Channel.ValueType.Int:
                        return DbValueType.Int;
					case Channel.ValueType.UInt:
                        return DbValueType.UInt;
					case Channel.ValueType.Long:
                        return DbValueType.Long;
					case Channel.ValueType.Bool:
                        return DbValueType.Bool;
					case Channel.ValueType.Float:
                        return DbValueType.Float;
					case Channel.ValueType.Double:
                        return DbValueType.Double;
					case Channel.ValueType.ByteArray:
                        return DbValueType.ByteArray;
					case Channel.ValueType.DateTime:
                        return DbValueType.DateTime;
					case Channel.ValueType.Obj:
                        return DbValueType.Obj;
					case Channel.ValueType.Array:
                        return DbValueType.Array;
                    default:
                        throw new Exception("Unexpected PlayerIOChannel.ValueType:" + value.ValueType);
                }
            }
        }

        public override string GetString()
        {
			// Checks the channel type directly rather than through Type, so only a matching
			// channel type reaches the field.
			if (value.ValueType == Channel.ValueType.String)
            {
                return value.StringValue;
            }
            else
            {
                throw WrongType("a string");
            }
        }

        public override int GetInt()
        {
			if (value.ValueType == Channel.ValueType.Int)
            {
                return value.IntValue;
            }
            else
            {
                throw WrongType("an integer");
            }
        }

        public override uint GetUInt()
        {
			if (value.ValueType == Channel.ValueType.UInt)
            {
                return value.UIntValue;
            }
            else
            {
                throw WrongType("an uint");
            }
        }

        public override long GetLong()
        {
			if (value.ValueType == Channel.ValueType.Long)
            {
                return value.LongValue;
            }
            else
            {
                throw WrongType("a long");
            }
        }

        public override bool GetBool()
        {
			if (value.ValueType == Channel.ValueType.Bool)
            {
                return value.BoolValue;
            }
            else
            {
                throw WrongType("a boolean");
            }
        }

        public override float GetFloat()
        {
			if (value.ValueType == Channel.ValueType.Float)
            {
                return value.FloatValue;
            }
            else
            {
                throw WrongType("a float");
            }
        }

        public override double GetDouble()
        {
			if (value.ValueType == Channel.ValueType.Double)
            {
                return value.DoubleValue;
            }
            else
            {
                throw WrongType("a double");
            }
        }

        public override byte[] GetBytes()
        {
			if (value.ValueType == Channel.ValueType.ByteArray)
            {
                // The copy is made once and then reused. Callers get the same array on every call,
                // and writes to it never reach the channel value.
                if (clone == null)
                {
					byte[] tmp = value.ByteArrayValue;
					clone = new byte[tmp.Length];
					Array.Copy(tmp, clone, tmp.Length);
                }
                return clone;
            }
            else
            {
                throw WrongType("a byte array (byte[])");
            }
        }

        public override DateTime GetDateTime()
        {
			if (value.ValueType == Channel.ValueType.DateTime)
            {
				// The channel stores dates as milliseconds since 1970-01-01. For example,
				// 86,400,000 gives 1970-01-02 00:00. The result has DateTimeKind.Unspecified.
				return (new DateTime(1970,1,1)).AddMilliseconds(value.DateTimeValue);
            }
            else
            {
                throw WrongType("a datetime");
            }
        }

        public override DatabaseObject GetObject()
        {
			if (value.ValueType == Channel.ValueType.Obj)
			{
				// Built once from a new DatabaseObjectCore over the channel's property list and
				// cached in obj, so later reads see changes made through the first instance.
				return obj ?? (obj = new identifier916(new DatabaseObjectCore(value.ObjectProperties)));
			}
			else
			{
				throw WrongType("an object");
			}
        }

        public override DatabaseArray GetArray()
        {
			if (value.ValueType == Channel.ValueType.Array)
			{
				// Cached in array the same way, from a new DatabaseArrayCore over the channel's
				// element list.
				return array ?? (array = new identifier917(new DatabaseArrayCore(value.ArrayProperties)));
			}
			else
			{
				throw WrongType("an array");
			}
        }
    }
}
