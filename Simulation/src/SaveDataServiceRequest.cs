/*
 * Builds a Photon operation request with code 37 whose only parameter, key 64, holds the byte
 * array passed to Inject, so Inject must run before Execute. SetAnswer stores the answer and
 * returns this for chaining. Execute runs the base behaviour and then enables the profile service
 * singleton.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SaveDataServiceRequest : ServiceRequestBase, IServiceRequest<byte[]>, IBinaryRequest, IAnswerOnComplete
{
    public SaveDataServiceRequest() : base(ResourceStrings.Lookup(-700080629), ResourceStrings.Lookup(-700080552), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 37;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        serviceAnswer = answer;
        return this;
    }

    public void Inject(byte[] data)
    {
        mData = data;
    }

    public override void Execute()
    {
        base.Execute();
        ProfileServiceSingleton.Instance().SetEnabled(true);
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add(64, mData);
        request.Parameters = parameters;
        request.OperationCode = GetOperationCode();
        return request;
    }

    byte[] mData;
}
