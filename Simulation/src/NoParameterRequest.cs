/*
 * Service request whose built OperationRequest carries only operation code 14 and no parameters;
 * its base is given two looked-up resource strings and 0.
 */
using Utility;
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;

sealed class NoParameterRequest : DialogRequestBase, IRequest, IServiceRequest
{
    public NoParameterRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099550), 0) {}
    
    protected override byte GetOperationCode()
    {
        return 14;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest basicRequestParameters = new OperationRequest();
        basicRequestParameters.OperationCode = GetOperationCode();
        
        return basicRequestParameters;
    }
}
