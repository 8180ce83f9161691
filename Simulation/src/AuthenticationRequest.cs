/*
 * Builds a Photon OperationRequest that carries login credentials under operation code 3. Inject
 * copies the name and value from AuthCredentials, and BuildOperationRequest places them in the
 * parameter dictionary under keys 8 and 2. SetAnswer stores the answer and returns the request for
 * chaining. Inject has to run before the request is built, or both parameters are sent as null.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;


internal sealed class AuthenticationRequest : DialogRequestBase, IServiceRequest<AuthCredentials>, IInjectable, IAnswerOnComplete {
    private string _username;
    private string _password;

    public AuthenticationRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099355), 0) { }

    protected override byte GetOperationCode() {
        return 3;
    }

    public void Inject(AuthCredentials credentials) {
        _username = credentials.Name;
        _password = credentials.Value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer) {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest() {
        var operationRequest = new OperationRequest();
        operationRequest.OperationCode = GetOperationCode();
        var parameters = new Dictionary<byte, object> {
                                {8, _username},
                                {2, _password}
                            };
        operationRequest.Parameters = parameters;
        return operationRequest;
    }
}
