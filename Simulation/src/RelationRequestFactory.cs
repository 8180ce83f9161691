/*
 * Request factory that registers ServerQueryRequest as the request for ServiceRequestKey.
 */
using Svelto.ServiceLayer;

internal sealed class RelationRequestFactory : ServiceRequestFactory
{
	public RelationRequestFactory()
	{
		base.AddRelation<ServiceRequestKey, ServerQueryRequest>();
	}
}
