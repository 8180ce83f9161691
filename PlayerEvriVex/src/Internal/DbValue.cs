/*
 * Defines the tagged value stored in database cores, plus one in-memory variant per type. Every
 * typed getter on the base class throws a PlayerIOError naming the expected type and the actual
 * Type. Each nested subclass fixes one DbValueType and overrides only the getter for that type, so
 * calling the wrong getter fails instead of converting. GetAsObject and ToString both switch on
 * Type and route to the matching getter. ToString recurses into nested object and array cores to
 * print whole trees.
 */
using System;
using System.Text;

namespace PlayerEvriVex.Internal
{
	public abstract class DbValue
	{
        /// <summary>
        /// Returns the exception rather than throwing it, so each caller writes "throw
        /// WrongType(...)" and the message always includes the actual Type.
        /// </summary>
        protected PlayerIOError WrongType(string type)
        {
            return new PlayerIOError(ErrorCode.GeneralError, "The value is not " + type + ", it's type is: " + Type);
        }
		public abstract DbValueType Type { get; }

        /// <summary>
        /// Each default getter throws. A subclass makes a getter valid by overriding the one that
        /// matches its Type, so Type and the working getter must be kept in step.
        /// </summary>
        public virtual String GetString()
		{
            throw WrongType("a string");
		}

		public virtual Int32 GetInt()
		{
            throw WrongType("an integer");
		}

		public virtual UInt32 GetUInt()
		{
            throw WrongType("an uint");
		}

		public virtual Int64 GetLong()
		{
            throw WrongType("a long");
		}

		public virtual Boolean GetBool()
		{
            throw WrongType("a boolean");
		}

		public virtual Single GetFloat()
		{
            throw WrongType("a float");
		}

		public virtual Double GetDouble()
		{
            throw WrongType("a double");
		}

		public virtual Byte[] GetBytes()
		{
            throw WrongType("a byte array (byte[])");
		}

        public virtual DateTime GetDateTime()
        {
            throw WrongType("a datetime");
        }

        public virtual DatabaseObject GetObject()
		{
            throw WrongType("an object");
		}

        public virtual DatabaseArray GetArray()
		{
            throw WrongType("an array");
		}

        /// <summary>
        /// Boxes the value through the getter chosen by Type. Value types come back boxed. Objects
        /// and arrays come back as their DatabaseObject or DatabaseArray wrappers.
        /// </summary>
        public object GetAsObject()
        {
            switch (Type)
            {
                case DbValueType.String:
                    return GetString();
                case DbValueType.Int:
                    return GetInt();
                case DbValueType.UInt:
                    return GetUInt();
                case DbValueType.Long:
                    return GetLong();
                case DbValueType.Bool:
                    return GetBool();
                case DbValueType.Float:
                    return GetFloat();
                case DbValueType.Double:
                    return GetDouble();
                case DbValueType.ByteArray:
                    return GetBytes();
                case DbValueType.DateTime:
                    return GetDateTime();
                case DbValueType.Obj:
                    return GetObject();
                case DbValueType.Array:
                    return GetArray();
                default:
                    throw new PlayerIOError(ErrorCode.GeneralError, "Unknown DbValueType:" + Type);
            }
        }
        /// <summary>
        /// Appends a readable form of the value to sb. The indent only matters for objects and
        /// arrays, which pass it on to their core so that nested levels indent one tab deeper.
        /// </summary>
        internal void ToString(string indention, StringBuilder sb)
        {
            switch (Type)
            {
                // A Type outside the listed cases writes nothing, unlike GetAsObject, which
                // throws.
                default:
                    return;
                case DbValueType.String:
                    // Strings are quoted as they are, with no escaping of quotes inside them.
                    sb.Append('"').Append(GetString()).Append('"');
                    break;
                case DbValueType.Int:
                    sb.Append(GetInt());
                    break;
                case DbValueType.UInt:
                    sb.Append(GetUInt());
                    break;
                case DbValueType.Long:
                    sb.Append(GetLong());
                    break;
                case DbValueType.Bool:
                    sb.Append(GetBool());
                    break;
                case DbValueType.Float:
                    // StringBuilder.Append formats floats, doubles and dates with the current
                    // culture, so the text can differ between machines.
                    sb.Append(GetFloat());
                    break;
                case DbValueType.Double:
                    sb.Append(GetDouble());
                    break;
                case DbValueType.ByteArray:
                    // Byte contents are never printed, only this marker.
                    sb.Append("(byte array)");
                    break;
                case DbValueType.DateTime:
                    sb.Append(GetDateTime().ToString());
                    break;
                case DbValueType.Obj:
                    // Recurses through the nested core, which may in turn call back into
                    // DbValue.ToString for its own entries.
                    GetObject().Core.ToString(indention, sb);
                    break;
                case DbValueType.Array:
                    GetArray().Core.ToString(indention, sb);
                    break;
            }
        }



        /// <summary>
        /// Shared storage for the in-memory variants: a value of type T plus the DbValueType tag
        /// given by the subclass constructor, which Type then reports.
        /// </summary>
        public class Basic<T> : DbValue
        {
            protected T Value;
            protected DbValueType type;
            public override DbValueType Type { get { return type; } }

            public Basic(DbValueType type, T value)
            {
                this.type = type;
                Value = value;
            }
        }

        /// <summary>
        /// Accepts null as given. Set is where null strings are refused.
        /// </summary>
        public class DbString : DbValue.Basic<string>
        {
            public DbString(string value)
                : base(DbValueType.String, value)
            {
            }

            public override String GetString()
            {
                return Value;
            }
        }
        public class DbInt : DbValue.Basic<int>
        {
            public DbInt(int value)
                : base(DbValueType.Int, value)
            {
            }

            public override Int32 GetInt()
            {
                return Value;
            }
        }
        public class DbUInt : DbValue.Basic<uint>
        {
            public DbUInt(uint value)
                : base(DbValueType.UInt, value)
            {
            }

            public override UInt32 GetUInt()
            {
                return Value;
            }
        }

        public class DbLong : DbValue.Basic<long>
        {
            public DbLong(long value)
                : base(DbValueType.Long, value)
            {
            }

            public override Int64 GetLong()
            {
                return Value;
            }
        }
        public class DbBool : DbValue.Basic<Boolean>
        {
            public DbBool(bool value)
                : base(DbValueType.Bool, value)
            {
            }

            public override Boolean GetBool()
            {
                return Value;
            }
        }
        public class DbFloat : DbValue.Basic<Single>
        {
            public DbFloat(float value)
                : base(DbValueType.Float, value)
            {
            }

            public override Single GetFloat()
            {
                return Value;
            }
        }
        public class DbDouble : DbValue.Basic<Double>
        {
            public DbDouble(double value)
                : base(DbValueType.Double, value)
            {
            }

            public override Double GetDouble()
            {
                return Value;
            }
        }

        /// <summary>
        /// Holds the DateTime as given, without conversion. Set refuses exactly DateTime.MinValue
        /// and DateTime.MaxValue.
        /// </summary>
        public class DbDateTime : DbValue.Basic<DateTime>
        {
            public DbDateTime(DateTime value)
                : base(DbValueType.DateTime, value)
            {
            }

            public override DateTime GetDateTime()
            {
                return Value;
            }
        }

        /// <summary>
        /// Keeps the caller's array reference, so later changes to that array show through
        /// GetBytes.
        /// </summary>
        public class DbByteArray : DbValue.Basic<Byte[]>
        {
            public DbByteArray(byte[] value)
                : base(DbValueType.ByteArray, value)
            {
            }

            public override Byte[] GetBytes()
            {
                return Value;
            }
        }


        /// <summary>
        /// Object and array variants wrap live DatabaseObject or DatabaseArray instances. Their
        /// cores are what Set checks for cycles and graph membership.
        /// </summary>
        public class DbObject : DbValue.Basic<DatabaseObject>
        {
            public DbObject(DatabaseObject value)
                : base(DbValueType.Obj, value)
            {
            }

            public override DatabaseObject GetObject()
            {
                return Value;
            }
        }


        public class DbArray : DbValue.Basic<DatabaseArray>
        {
            public DbArray(DatabaseArray value)
                : base(DbValueType.Array, value)
            {
            }

            public override DatabaseArray GetArray()
            {
                return Value;
            }
        }
	}
}
