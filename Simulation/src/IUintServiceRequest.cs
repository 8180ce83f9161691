/// <summary>
/// A uint service request answering with a SerializedDataPair, run by Execute2.
/// </summary>
internal interface IUintServiceRequest : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IAnswerOnComplete<SerializedDataPair>, Svelto.ServiceLayer.IServiceRequest
{
	void Execute2();
}
/// <summary>
/// A releasable, refreshable value typed as T.
/// </summary>
internal interface IValueSource<T> : IReleasableValue, IRefreshable
{
	[System.Runtime.CompilerServices.SpecialName]
	T GetValue();
}
