/*
 * On execution, copies the injected string dictionary into the shared ServiceCache.StringsByKey,
 * then calls the stored answer's success callback if one is set.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

sealed class CacheSettingsRequest : IServiceRequest<Dictionary<string, string>>, MetadataRequest
{
	Dictionary<string, string> strings;
	IServiceAnswer answer;

	public void Inject(Dictionary<string, string> data)
	{
		strings = data;
	}

	public IServiceRequest SetAnswer(IServiceAnswer serviceAnswer)
	{
		answer = serviceAnswer;

		return this;
	}

	public void Execute()
	{
		// A new dictionary is built, so later changes to the injected one do not reach the cache;
		// Inject and SetAnswer must both run before Execute.
		ServiceCache.StringsByKey = new Dictionary<string, string>(strings);
		if(answer.succeed != null)
		{
			answer.succeed();
		}
	}
}
