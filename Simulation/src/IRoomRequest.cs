/// <summary>
/// Service request that answers with InventoryData when it completes.
/// </summary>
internal interface IRoomRequest : Svelto.ServiceLayer.IAnswerOnComplete<InventoryData>, Svelto.ServiceLayer.IServiceRequest
{
	/// <summary>
	/// Starts the request.
	/// </summary>
	void Execute();

	/// <summary>
	/// Drops the answer kept from the last ping, so the next Execute asks the server again.
	/// </summary>
	void ClearCache();
}
