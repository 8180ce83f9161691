using System;

/// <summary>
/// Category and key names of the telemetry's info keys: the player category (name, level,
/// progress) and the session category (game mode, level). The names are opaque tokens. A key set
/// built on it has a native handle and its localized keys.
/// </summary>
internal abstract class AnalyticsKeys
{
	public static readonly string wdz = nameof(wdz);

	public static readonly string wea = nameof(wea);

	public static readonly string web = nameof(web);

	public static readonly string wec = nameof(wec);

	public static readonly string wer = nameof(wer);

	public static readonly string wes = nameof(wes);

	public static readonly string wet = nameof(wet);

	public abstract IntPtr NativeHandle();

	public abstract string[] LocalizedKeys();
}
