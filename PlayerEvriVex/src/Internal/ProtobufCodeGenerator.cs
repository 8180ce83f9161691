/*
 * Generates C# source text for protobuf message classes from in-memory descriptions. A
 * ProtobufMessage collects ProtobufField objects keyed by field number. ProtobufCodeGenerator
 * turns each message into a class with properties, Serialize, Deserialize and a cached
 * CalculateSize. The code for each field is chosen by its option (optional, required or repeated)
 * and by its kind (primitive, message or enum). GetStart, Get and GetEnd are meant to be
 * concatenated in that order, which GetComplete does; the generated code relies on MicroProtobuf's
 * reader, writer and size calculator.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PlayerEvriVex.Internal {
	using ProtobufWireType = WireType;
	/// <summary>
	/// Holds no state; every method only builds strings.
	/// </summary>
	class ProtobufCodeGenerator {
		public string GetStart(string @namespace) {
			var sb = new StringBuilder();
			sb.AppendLine("using System;");
			sb.AppendLine("using MicroProtobuf;");
			sb.AppendLine("using System.Collections.Generic;");
			sb.AppendLine("");
			// This brace is closed by GetEnd.
			sb.AppendLine("namespace " + @namespace + "{");
			return sb.ToString();
		}

		public string GetComplete(string @namespace, ProtobufMessage message, string indention) {
			return GetComplete(@namespace, new ProtobufMessage[] { message }, indention);
		}

		public string GetComplete(string @namespace, IEnumerable<ProtobufMessage> messages, string indention) {
			return GetStart(@namespace) + Get(messages, indention) + GetEnd();
		}

		public string Get(ProtobufMessage message, string indention) {
			return Get(new ProtobufMessage[] { message }, indention);
		}

		/// <summary>
		/// Messages are separated by a blank line, and an empty sequence yields an empty string.
		/// </summary>
		public string Get(IEnumerable<ProtobufMessage> messages, string indention) {
			var sb = new StringBuilder();
			var first = true;
			foreach(var message in messages) {
				if(!first) {
					sb.AppendLine("");
				}
				first = false;
				write(message, sb, indention);
			}
			return sb.ToString();
		}

		public string GetEnd() {
			return "}";
		}

		/// <summary>
		/// indention prefixes every emitted line, and class members get one extra tab.
		/// </summary>
		void write(ProtobufMessage msg, StringBuilder output, string indention) {
			var ind = indention;
			output.AppendLine(ind + "#region Protobuf: " + msg.Name);
			output.AppendLine(ind + "public class " + msg.Name + " : IProtobufMessage{");
			foreach(var field in msg.Fields) {
				// Repeated fields become List<T> properties; each property carries its field
				// number in a trailing comment.
				if(field.Option == ProtobufFieldOption.Repeated) {
					output.AppendLine(ind + "\tpublic List<" + field.CSharpType + "> " + field.Name + "{get;set;} //FieldNumber=" + field.FieldNumber);
				} else {
					output.AppendLine(ind + "\tpublic " + field.CSharpType + " " + field.Name + " {get;set;} //FieldNumber=" + field.FieldNumber);
				}
			}

			// Serialize
			output.AppendLine("");
			output.AppendLine(ind + "\t#region IProtobufMessage Members");
			output.AppendLine(ind + "\tpublic void Serialize(ProtobufWriter writer, object sizeCacheId) {");
			foreach(var field in msg.Fields) {
				switch(field.Option) {
				case ProtobufFieldOption.Optional:
					// Optional fields are written only when they differ from default. An int
					// holding 0, a false bool or a null string produces no bytes.
					output.AppendLine(ind + "\t\tif( " + field.Name + " != default(" + field.CSharpType + ") ){ " + getWriteValue(field, field.Name) + " }");
					break;
				case ProtobufFieldOption.Required:
					// Required reference-typed fields throw at serialization time when null, while
					// value-typed ones are always written.
					if(field.CSharpTypeCanBeNull) {
						output.AppendLine(ind + "\t\tif( " + field.Name + " != null ){ " + getWriteValue(field, field.Name) + " }else{throw new ProtobufException.RequiredField(\"Required protobuf field was null: " + field.Name + "\"); }");
					} else {
						output.AppendLine(ind + "\t\t" + getWriteValue(field, field.Name));
					}
					break;
				case ProtobufFieldOption.Repeated:
					// Each element of a repeated field is written with its own tag. Null elements
					// of nullable types are skipped, and a null or empty list writes nothing.
					var writeStatement = getWriteValue(field, "x") + ";";
					if(field.CSharpTypeCanBeNull) {
						writeStatement = "if(x!=null){ " + writeStatement + " }";
					}
					output.AppendLine(ind + "\t\tif( " + field.Name + "!=null && " + field.Name + ".Count>0 ){ foreach(var x in " + field.Name + " ){ " + writeStatement + " } }");
					break;
				default:
					throw new ProtobufGeneratorException("Unknown option: " + field.Option);
				}
			}
			output.AppendLine(ind + "\t}");

			// Deserialize
			output.AppendLine("");
			output.AppendLine(ind + "\tpublic void Deserialize(ProtobufReader reader) {");
			// The generated loop reads headers until ReadHeader returns false. A known field
			// number with an unexpected wire type throws, and unknown numbers are skipped.
			output.AppendLine(ind + "\t\tint fieldNumber; WireType wireType;");
			output.AppendLine(ind + "\t\twhile(reader.ReadHeader(out fieldNumber, out wireType)) {");
			output.AppendLine(ind + "\t\t\tswitch(fieldNumber) {");
			foreach(var field in msg.Fields) {
				// The list is created on the first element read, so a stream with no elements
				// leaves a repeated property null.
				var createList = field.Option == ProtobufFieldOption.Repeated ? " if(" + field.Name + "==null){" + field.Name + "=new List<" + field.CSharpType + ">();}; " : "";
				output.AppendLine(ind + "\t\t\t\tcase " + field.FieldNumber + ": if(wireType==WireType." + field.WireType + "){ " + createList + getReadValue(field) + " }else{throw new ProtobufException.InvalidProtobufStream(" + field.FieldNumber + ",\"" + field.Name + "\");};break;");
			}
			output.AppendLine(ind + "\t\t\t\tdefault:");
			output.AppendLine(ind + "\t\t\t\t\treader.Skip(fieldNumber, wireType);break;//skip field");
			output.AppendLine(ind + "\t\t\t}");
			output.AppendLine(ind + "\t\t}");
			output.AppendLine(ind + "\t}");

			// CalculateSize
			output.AppendLine("");
			// CalculateSize returns the stored size when it is called again with the same
			// sizeCacheId reference; a new id object forces recomputation. Serialize passes its id
			// on to nested messages.
			output.AppendLine(ind + "\tprivate object cachedSizeId = null;");
			output.AppendLine(ind + "\tprivate int cachedSize = 0;");
			output.AppendLine(ind + "\tpublic int CalculateSize(object sizeCacheId) {");
			output.AppendLine(ind + "\t\tif(cachedSizeId == sizeCacheId) { return cachedSize; }");
			output.AppendLine(ind + "\t\tint size = 0;");
			foreach(var field in msg.Fields) {
				switch(field.Option) {
				case ProtobufFieldOption.Optional:
					// These branches mirror Serialize's conditions, so the computed size covers
					// exactly the fields that get written.
					output.AppendLine(ind + "\t\tif( " + field.Name + " != default(" + field.CSharpType + ") ){ size += " + getCalculateSize(field, field.Name) + "; }");
					break;
				case ProtobufFieldOption.Required:
					if(field.CSharpTypeCanBeNull) {
						output.AppendLine(ind + "\t\tif( " + field.Name + " != null ){ size += " + getCalculateSize(field, field.Name) + "; }else{throw new ProtobufException.RequiredField(\"Required protobuf field was null: " + field.Name + "\"); }");
					} else {
						output.AppendLine(ind + "\t\tsize += " + getCalculateSize(field, field.Name) + ";");
					}
					break;
				case ProtobufFieldOption.Repeated:
					var sizeStatement = "size += " + getCalculateSize(field, "x") + ";";
					if(field.CSharpTypeCanBeNull) {
						sizeStatement = "if(x!=null){ " + sizeStatement + " }";
					}
					output.AppendLine(ind + "\t\tif( " + field.Name + "!=null && " + field.Name + ".Count>0 ){ foreach(var x in " + field.Name + " ){ " + sizeStatement + " } }");
					break;
				default:
					throw new ProtobufGeneratorException("Unknown option: " + field.Option);
				}
			}
			output.AppendLine(ind + "\t\tcachedSizeId = sizeCacheId;");
			output.AppendLine(ind + "\t\tcachedSize = size;");
			output.AppendLine(ind + "\t\treturn size;");
			output.AppendLine(ind + "\t}");
			output.AppendLine(ind + "\t#endregion");
			output.AppendLine(ind + "}");
			output.AppendLine(ind + "#endregion");
		}

		/// <summary>
		/// Builds a read statement: an Add call for repeated fields, or an assignment otherwise.
		/// For example, a primitive SInt32 field named a gives "a = reader.ReadSInt32();". Messages
		/// are read into a new instance, and enums are read as Int32 and cast.
		/// </summary>
		string getReadValue(ProtobufField field) {
			var prefix = field.Option == ProtobufFieldOption.Repeated ? field.Name + ".Add(" : field.Name + " = ";
			var suffix = field.Option == ProtobufFieldOption.Repeated ? ");" : ";";
			var primitive = field as ProtobufPrimitiveField;
			if(primitive != null) {
				return prefix + "reader.Read" + primitive.Type + "()" + suffix;
			}
			if(field is ProtobufMessageField) {
				return prefix + "reader.ReadMessage(new " + field.CSharpType + "())" + suffix;
			}
			if(field is ProtobufEnumField) {
				return prefix + "(" + field.CSharpType + ")reader.ReadInt32()" + suffix;
			}
			throw new ProtobufGeneratorException("Unexpected field:" + field.GetType().FullName);
		}

		/// <summary>
		/// Emits the tag and then the value; enum values are written as Int32.
		/// </summary>
		string getWriteValue(ProtobufField field, string variableName) {
			var primitive = field as ProtobufPrimitiveField;
			if(primitive != null) {
				return "writer.WriteTag(" + field.FieldNumber + ",WireType." + field.WireType + "); writer.Write" + primitive.Type + "(" + variableName + ");";
			}
			if(field is ProtobufMessageField) {
				return "writer.WriteTag(" + field.FieldNumber + ",WireType." + field.WireType + "); writer.WriteMessage(" + variableName + ", sizeCacheId);";
			}
			if(field is ProtobufEnumField) {
				return "writer.WriteTag(" + field.FieldNumber + ",WireType." + field.WireType + "); writer.WriteInt32((int)" + variableName + ");";
			}
			throw new ProtobufGeneratorException("Unexpected field:" + field.GetType().FullName);
		}

		/// <summary>
		/// For example, an Int32 field numbered 3 with variable x yields
		/// "(ProtobufSizeCalculator.GetTagSize(3)+ProtobufSizeCalculator.GetInt32Size(x))".
		/// </summary>
		string getCalculateSize(ProtobufField field, string variableName) {
			var result = "(ProtobufSizeCalculator.GetTagSize(" + field.FieldNumber + ")+";
			var primitive = field as ProtobufPrimitiveField;
			if(primitive != null) {
				result += "ProtobufSizeCalculator.Get" + primitive.Type + "Size(" + variableName + ")";
			} else if(field is ProtobufMessageField) {
				result += "ProtobufSizeCalculator.GetMessageSize(" + variableName + ", sizeCacheId)";
			} else if(field is ProtobufEnumField) {
				result += "ProtobufSizeCalculator.GetInt32Size((int)" + variableName + ")";
			} else {
				throw new ProtobufGeneratorException("Unexpected field:" + field.GetType().FullName);
			}
			return result + ")";
		}
	}

	/// <summary>
	/// Shared description of one field, read by the generator when it emits property, read, write
	/// and size code.
	/// </summary>
	abstract class ProtobufField {
		public readonly string Name;
		public readonly string CSharpType;
		public readonly ProtobufWireType WireType;
		public readonly int FieldNumber;
		public readonly ProtobufFieldOption Option;
		public readonly bool CSharpTypeCanBeNull;

		public ProtobufField(string name, string cSharpType, ProtobufWireType wireType, int fieldNumber, ProtobufFieldOption option, bool cSharpTypeCanBeNull) {
			// Rejects numbers below 1 and the 19000–19999 range, which protobuf reserves.
			if(fieldNumber < 1 || (fieldNumber >= 19000 && fieldNumber <= 19999)) {
				throw new ArgumentOutOfRangeException("Invalid protobuf field number: " + fieldNumber);
			}
			Name = name;
			CSharpType = cSharpType;
			CSharpTypeCanBeNull = cSharpTypeCanBeNull;
			WireType = wireType;
			FieldNumber = fieldNumber;
			Option = option;
		}
	}

	class ProtobufPrimitiveField : ProtobufField {
		public readonly ProtobufType Type;

		/// <summary>
		/// The C# type, wire type and nullability are all derived from the single ProtobufType.
		/// </summary>
		public ProtobufPrimitiveField(string name, ProtobufType type, int tag, ProtobufFieldOption option)
			: base(name, getCSharpType(type), getWireType(type), tag, option, getCanBeNull(type)) {
			Type = type;
		}

		/// <summary>
		/// Several protobuf types share a C# type; for example, Int32, SInt32 and SFixed32 all map
		/// to int. Their encodings differ only through Type, which names the reader and writer
		/// methods.
		/// </summary>
		public static string getCSharpType(ProtobufType type) {
			switch(type) {
			case ProtobufType.Double: return "double";
			case ProtobufType.Float: return "float";
			case ProtobufType.Int32: return "int";
			case ProtobufType.Int64: return "long";
			case ProtobufType.UInt32: return "uint";
			case ProtobufType.UInt64: return "ulong";
			case ProtobufType.SInt32: return "int";
			case ProtobufType.SInt64: return "long";
			case ProtobufType.Fixed32: return "uint";
			case ProtobufType.Fixed64: return "ulong";
			case ProtobufType.SFixed32: return "int";
			case ProtobufType.SFixed64: return "long";
			case ProtobufType.Bool: return "bool";
			case ProtobufType.String: return "string";
			case ProtobufType.Bytes: return "byte[]";
			default:
				throw new ProtobufGeneratorException("unknown type:" + type);
			}
		}

		/// <summary>
		/// Integers and bool use varint, float and the 32-bit fixed types use Fixed32, double and
		/// the 64-bit fixed types use Fixed64, and string and bytes are length-delimited.
		/// </summary>
		public static ProtobufWireType getWireType(ProtobufType type) {
			switch(type) {
			case ProtobufType.Double: return ProtobufWireType.Fixed64;
			case ProtobufType.Float: return ProtobufWireType.Fixed32;
			case ProtobufType.Int32: return ProtobufWireType.Varint;
			case ProtobufType.Int64: return ProtobufWireType.Varint;
			case ProtobufType.UInt32: return ProtobufWireType.Varint;
			case ProtobufType.UInt64: return ProtobufWireType.Varint;
			case ProtobufType.SInt32: return ProtobufWireType.Varint;
			case ProtobufType.SInt64: return ProtobufWireType.Varint;
			case ProtobufType.Fixed32: return ProtobufWireType.Fixed32;
			case ProtobufType.Fixed64: return ProtobufWireType.Fixed64;
			case ProtobufType.SFixed32: return ProtobufWireType.Fixed32;
			case ProtobufType.SFixed64: return ProtobufWireType.Fixed64;
			case ProtobufType.Bool: return ProtobufWireType.Varint;
			case ProtobufType.String: return ProtobufWireType.LengthDelimited;
			case ProtobufType.Bytes: return ProtobufWireType.LengthDelimited;
			default:
				throw new ProtobufGeneratorException("unknown type:" + type);
			}
		}

		/// <summary>
		/// Only string and bytes map to C# reference types.
		/// </summary>
		public static bool getCanBeNull(ProtobufType type) {
			switch(type) {
			case ProtobufType.String:
			case ProtobufType.Bytes:
				return true;
			default:
				return false;
			}
		}
	}

	/// <summary>
	/// Message fields are always length-delimited and treated as nullable.
	/// </summary>
	class ProtobufMessageField : ProtobufField {
		public ProtobufMessageField(string name, string cSharpType, int tag, ProtobufFieldOption option)
			: base(name, cSharpType, ProtobufWireType.LengthDelimited, tag, option, true) {
		}
	}

	/// <summary>
	/// Enum fields use varint encoding and are read and written as Int32.
	/// </summary>
	class ProtobufEnumField : ProtobufField {
		public ProtobufEnumField(string name, string enumCSharpType, int tag, ProtobufFieldOption option)
			: base(name, enumCSharpType, ProtobufWireType.Varint, tag, option, true) {
		}
	}

	class ProtobufMessage {
		public readonly string Name;

		public IEnumerable<ProtobufField> Fields {
			get { return fields.Values; }
		}

		/// <summary>
		/// Keyed by field number, so adding a field with an existing number replaces the earlier
		/// one. Fields yields the dictionary's values, which sets the order of the generated
		/// members.
		/// </summary>
		Dictionary<int, ProtobufField> fields = new Dictionary<int, ProtobufField>();

		public ProtobufMessage(string name) {
			Name = name;
		}

		/// <summary>
		/// Returns the message itself so that calls can be chained.
		/// </summary>
		public ProtobufMessage Add(ProtobufField field) {
			fields[field.FieldNumber] = field;
			return this;
		}
	}
}
