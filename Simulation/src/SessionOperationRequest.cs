/*
 * Builds a dialog-backed service request with operation code 9. Its parameters carry the injected
 * name under key 8 and the client state under key 17.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Utility;

internal sealed class SessionOperationRequest : DialogRequestBase, IServiceRequest<NamedKind>, ISessionOperationRequest, IServiceRequest
{
    public SessionOperationRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099432), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 9;
    }

    /// <summary>
    /// Inject must run before the request is built; otherwise both parameters are sent with their
    /// default values.
    /// </summary>
    public void Inject(NamedKind value)
    {
        this.name = value.Name;
        this.kind = value.Kind;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = this.GetOperationCode(),
            Parameters = new Dictionary<byte, object>(2)
            {

                {
                    8,
                    this.name
                },

                {
                    17,
                    this.kind
                }
            }
        };
    }

    private string name;

    private ApplicationModel.ClientState kind;
}
