namespace PlayerIO.Protobuf
{
	/// <summary>
	/// A message that can't be read: a field with the wrong wire type, or bytes that end early. The nested classes
	/// are the same error under the names the channel pieces give it (identifier1064 in the identifier114 pieces).
	/// </summary>
	public class InvalidProtocolBufferException : System.Exception
	{
		public InvalidProtocolBufferException(int field, string name) : base("Field " + field + " (" + name + ") has an unexpected wire type") { }
		public InvalidProtocolBufferException(string message) : base(message) { }

		public class identifier1064 : InvalidProtocolBufferException
		{
			public identifier1064(int field, string name) : base(field, name) { }
			public identifier1064(string message) : base(message) { }
		}
		public class InvalidMessageStreamException : InvalidProtocolBufferException { public InvalidMessageStreamException(int field, string name) : base(field, name) { } }
		public class InvalidWireTypeException : InvalidProtocolBufferException { public InvalidWireTypeException(int field, string name) : base(field, name) { } }
		public class WireTypeMismatchException : InvalidProtocolBufferException { public WireTypeMismatchException(int field, string name) : base(field, name) { } }
		public class MessageFormatException : InvalidProtocolBufferException { public MessageFormatException(int field, string name) : base(field, name) { } }
		public class ProtocolFormatException : InvalidProtocolBufferException { public ProtocolFormatException(int field, string name) : base(field, name) { } }
		public class UnexpectedWireTypeException : InvalidProtocolBufferException { public UnexpectedWireTypeException(int field, string name) : base(field, name) { } }
		public class ParseException : InvalidProtocolBufferException { public ParseException(int field, string name) : base(field, name) { } }
		public class InvalidWireType : InvalidProtocolBufferException { public InvalidWireType(int field, string name) : base(field, name) { } }
		public class ExpectedWireType : InvalidProtocolBufferException { public ExpectedWireType(int field, string name) : base(field, name) { } }
	}
}
