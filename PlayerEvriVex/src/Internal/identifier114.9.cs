using System;

namespace PlayerEvriVex.Internal {
	public abstract partial class Channel {
		/// <summary>
		/// Options for which transport a request uses; the first defers to the client's own
		/// setting.
		/// </summary>
		public enum identifier168 {
			RespectClientSetting,
			UseHttp,
			UseHttps
		}

		public enum identifier269 {
			String,
			Int,
			UInt,
			Long,
			Bool,
			Float,
			Double,
			ByteArray,
			DateTime,
			Array,
			Obj,
			Null
		}

		public enum identifier291 {
			NoLocks,
			LockIndividual,
			LockAll
		}
	}
}
