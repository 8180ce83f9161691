using System;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// A message description the code generator can't write code for (an unknown type or option).
	/// </summary>
	class ProtobufGeneratorException : Exception
	{
		public ProtobufGeneratorException(string message) : base(message)
		{
		}
	}
}
