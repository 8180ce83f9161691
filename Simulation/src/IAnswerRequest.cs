/// <summary>
/// A service request that answers with a Party and exposes Execute and Initialize.
/// </summary>
internal interface IAnswerRequest : Svelto.ServiceLayer.IAnswerOnComplete<Party>, Svelto.ServiceLayer.IServiceRequest
{
	void Execute();

	void Initialize();
}
