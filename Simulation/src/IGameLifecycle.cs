/// <summary>
/// Lifecycle hooks. Callbacks are registered separately for start, stop, pause and resume; start
/// and pause callbacks can be unregistered again.
/// </summary>
internal interface IGameLifecycle : Svelto.ES.Legacy.IComponent
{
	void RegisterStartCallback(System.Action callback);
	void UnregisterStartCallback(System.Action callback);
	void RegisterStopCallback(System.Action callback);
	void RegisterPauseCallback(System.Action callback);
	void UnregisterPauseCallback(System.Action callback);
	void RegisterResumeCallback(System.Action callback);
	void Start();
	void Stop();
	/// <summary>
	/// One boolean covers both pausing and resuming, so this is presumably the call that triggers
	/// the pause or resume callbacks.
	/// </summary>
	void SetPaused(bool paused);
}
