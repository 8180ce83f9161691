/*
 * Sends one string to the server as a Photon operation request. Inject stores the string.
 * BuildOperationRequest places it under parameter key 8 of a new OperationRequest, whose code
 * comes from GetOperationCode. The base constructor receives two looked-up resource strings and a
 * zero. SetAnswer stores the answer target and returns the request so calls can be chained.
 */
using Svelto.ServiceLayer;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.Common;

internal sealed class StringParameterRequest : DialogRequestBase, IServiceRequest<string>, IRequestAnswerTarget, IAnswerOnComplete, IServiceRequest
{
    string parameterValue;
    
    public StringParameterRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099355), 0)
    {
    }
    
    protected override byte GetOperationCode()
    {
        return 8;
    }
    
    public void Inject(string value)
    {
        parameterValue = value;
    }
    
    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        serviceAnswer = answer;
		return this;
    }
    
    protected override OperationRequest BuildOperationRequest()
    {
        var request = new OperationRequest();

        request.OperationCode = GetOperationCode();
        
        Dictionary<byte, object> dic;
        
		var parameters = new Dictionary<byte, object>();
		// If Inject was never called, the field still holds the default null and that is what gets
		// sent.
		parameters.Add(8, parameterValue);
		dic = parameters;
        request.Parameters = dic;

        return request;
    }
}
