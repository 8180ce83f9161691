using System;

/// <summary>
/// Category and key names of the telemetry's info keys: the player category (name, level,
/// progress) and the session category (game mode, level). The names are opaque tokens. A key set
/// built on it has a native handle and its localized keys.
/// </summary>
internal abstract class AnalyticsKeys
{
	public static readonly string PlayerCategory = "wdz";

	public static readonly string PlayerNameKey = "wea";

	public static readonly string PlayerLevelKey = "web";

	public static readonly string PlayerProgressKey = "wec";

	public static readonly string SessionCategory = "wer";

	public static readonly string GameModeKey = "wes";

	public static readonly string SessionLevelKey = "wet";

	public abstract IntPtr NativeHandle();

	public abstract string[] LocalizedKeys();
}
