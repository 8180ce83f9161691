namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Errors of the protobuf runtime. InvalidProtobufStream is a field read with the wrong wire type; the other
	/// nested names are the same error as the channel pieces name it.
	/// </summary>
	public static class ProtobufException
	{
		public class InvalidProtobufStream : System.Exception
		{
			public InvalidProtobufStream(int field, string name) : base("Field " + field + " (" + name + ") has an unexpected wire type") { }
			public InvalidProtobufStream(string message) : base(message) { }
		}
		public class InvalidProtocolBufferException : InvalidProtobufStream { public InvalidProtocolBufferException(int field, string name) : base(field, name) { } }
		public class InvalidMessageStreamException : InvalidProtobufStream { public InvalidMessageStreamException(int field, string name) : base(field, name) { } }
		public class InvalidWireTypeException : InvalidProtobufStream { public InvalidWireTypeException(int field, string name) : base(field, name) { } }
		public class WireTypeMismatchException : InvalidProtobufStream { public WireTypeMismatchException(int field, string name) : base(field, name) { } }
		public class MessageFormatException : InvalidProtobufStream { public MessageFormatException(int field, string name) : base(field, name) { } }
		public class ProtocolFormatException : InvalidProtobufStream { public ProtocolFormatException(int field, string name) : base(field, name) { } }
		public class UnexpectedWireTypeException : InvalidProtobufStream { public UnexpectedWireTypeException(int field, string name) : base(field, name) { } }
		public class ParseException : InvalidProtobufStream { public ParseException(int field, string name) : base(field, name) { } }
		public class InvalidWireType : InvalidProtobufStream { public InvalidWireType(int field, string name) : base(field, name) { } }
		public class ExpectedWireType : InvalidProtobufStream { public ExpectedWireType(int field, string name) : base(field, name) { } }
	}
}
