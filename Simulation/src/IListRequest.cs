/// <summary>
/// Service request that answers with a list of uints when it completes.
/// </summary>
internal interface IListRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.List<uint>>, Svelto.ServiceLayer.IServiceRequest
{
	/// <summary>
	/// Starts the request.
	/// </summary>
	void Execute();

	/// <summary>
	/// Drops the cached list, so the next run asks the server again.
	/// </summary>
	void ClearCache();
}
/// <summary>
/// Untyped value holder. Check IsReady before GetValue, and call Release when finished.
/// </summary>
internal interface IReleasableValue
{
	bool IsReady();
	object GetValue();
	void Release();
}
