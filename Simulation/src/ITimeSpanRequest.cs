/// <summary>
/// Service request that answers with a TimeSpan when it completes.
/// </summary>
internal interface ITimeSpanRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.TimeSpan>, Svelto.ServiceLayer.IServiceRequest
{
	/// <summary>
	/// Starts the request.
	/// </summary>
	void Execute();

	/// <summary>
	/// Drops the request's answer and completion callbacks once it has answered.
	/// </summary>
	void ForcesDestroyOnComplete();
}
/// <summary>
/// Sets a single flag.
/// </summary>
internal interface IBoolSetter
{
	void SetFlag(bool value);
}
