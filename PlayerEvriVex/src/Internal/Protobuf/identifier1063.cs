namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Errors of the protobuf runtime. identifier1064 is a field read with the wrong wire type; the other
	/// nested names are the same error as the channel pieces name it.
	/// </summary>
	public static class identifier1063
	{
		public class identifier1064 : System.Exception
		{
			public identifier1064(int field, string name) : base("Field " + field + " (" + name + ") has an unexpected wire type") { }
			public identifier1064(string message) : base(message) { }
		}
		public class InvalidProtocolBufferException : identifier1064 { public InvalidProtocolBufferException(int field, string name) : base(field, name) { } }
		public class InvalidMessageStreamException : identifier1064 { public InvalidMessageStreamException(int field, string name) : base(field, name) { } }
		public class InvalidWireTypeException : identifier1064 { public InvalidWireTypeException(int field, string name) : base(field, name) { } }
		public class WireTypeMismatchException : identifier1064 { public WireTypeMismatchException(int field, string name) : base(field, name) { } }
		public class MessageFormatException : identifier1064 { public MessageFormatException(int field, string name) : base(field, name) { } }
		public class ProtocolFormatException : identifier1064 { public ProtocolFormatException(int field, string name) : base(field, name) { } }
		public class UnexpectedWireTypeException : identifier1064 { public UnexpectedWireTypeException(int field, string name) : base(field, name) { } }
		public class ParseException : identifier1064 { public ParseException(int field, string name) : base(field, name) { } }
		public class InvalidWireType : identifier1064 { public InvalidWireType(int field, string name) : base(field, name) { } }
		public class ExpectedWireType : identifier1064 { public ExpectedWireType(int field, string name) : base(field, name) { } }
	}
}
