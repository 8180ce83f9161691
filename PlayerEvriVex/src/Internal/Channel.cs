using System;
using System.IO;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The channel's transport members: each remote method is called by its number with a request message and
	/// answered with a response message or an error. A transport subclass (UnityChannel) carries the calls.
	/// </summary>
	public abstract partial class Channel
	{
		/// <summary>
		/// The endpoint URL the method numbers are appended to.
		/// </summary>
		protected string endpointUrl;

		/// <summary>
		/// The player token, sent with every call once known.
		/// </summary>
		public abstract string PlayerToken { get; set; }

		public abstract O Call<A, O, E>(int method, A args) where A : IProtobufMessage, new() where O : IProtobufMessage, new() where E : Exception;

		public abstract void Call<A, O, E>(int method, A args, Callback<O> success, Callback<E> error) where A : IProtobufMessage, new() where O : IProtobufMessage, new() where E : Exception;

		/// <summary>
		/// Reads the error body of a failed call as the error type E.
		/// </summary>
		public static E GetError<E>(Stream errorStream) where E : Exception
		{
			if (typeof(E) == typeof(PlayerIOError))
			{
				CallError data = ProtobufSerializer.Deserialize<CallError>(errorStream);
				return new PlayerIOError((ErrorCode)data.ErrorCode, data.Message) as E;
			}
			if (typeof(E) == typeof(PlayerIORegistrationError))
			{
				SimpleRegisterError data = ProtobufSerializer.Deserialize<SimpleRegisterError>(errorStream);
				return new PlayerIORegistrationError((ErrorCode)data.ErrorCode, data.Message, data.UsernameError, data.PasswordError, data.EmailError, data.CaptchaError) as E;
			}
			return new Exception("Unexpected error type: " + typeof(E)) as E;
		}
	}
}
