/*
 * Declares three enums nested in the partial Channel class: a choice of HTTP or HTTPS, a list of
 * value kinds, and locking modes.
 */
using System;

namespace PlayerEvriVex.Internal {
	public abstract partial class Channel {
		public enum ApiSecurity {
			RespectClientSetting,
			UseHttp,
			UseHttps
		}

		public enum ValueType {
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

		public enum LockType {
			NoLocks,
			LockIndividual,
			LockAll
		}
	}
}
