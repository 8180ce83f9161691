/*
 * Service request that sends operation code 30 with one string parameter under key 1. Inject
 * stores the string and BuildOperationRequest reads it, so Inject must come before the request is
 * built. SetAnswer stores the answer and returns this for chaining.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class StringParameterRequest2 : ServiceActionBase, IServiceRequest<string>, IOperationRequest, IAnswerOnComplete, IServiceRequest
{
    public StringParameterRequest2() : base (ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700168055), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 30;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        serviceAnswer = answer;

        return this;
    }

    public void Inject(string value)
    {
        _value = value;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest basicRequestParameters = new OperationRequest();
        basicRequestParameters.OperationCode = GetOperationCode();

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        // If Inject was never called, _value is null and null is placed under key 1.
        parameters[(byte)1] = _value;
        basicRequestParameters.Parameters = parameters;

        return basicRequestParameters;
    }

    string _value;
}
