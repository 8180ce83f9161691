/*
 * At construction, registers which concrete request class the base factory builds for each of four
 * request interfaces. Two of the registrations also carry a third type argument.
 */
using Svelto.ServiceLayer;

internal sealed class ServiceRelationFactory : ServiceRequestFactory, IRelationFactory, IServiceRequestFactory
{
	public ServiceRelationFactory()
	{
		base.AddRelation<IRequestMarker, ServerOperationRequest>();
		base.AddRelation<IServiceRequestMarker, ProfileUpdateRequest, TaggedText>();
		base.AddRelation<ISimpleRequest, SimpleRequest>();
		base.AddRelation<IAmountRequest, SetAmountRequest, float>();
	}
}
