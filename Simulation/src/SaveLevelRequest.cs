/*
 * Sends one message with an item's id, title, description, PNG-encoded icon and build setting,
 * then reports the server's boolean result. Inject has to run before the request is built, because
 * BuildRequest reads _itemRecord. The result is delivered later through successAction, not inside
 * ProcessResponse.
 */
using Svelto.ServiceLayer;

internal sealed class SaveLevelRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<ItemRecord>, ILevelDataReceiver, IServiceRequest
{
    ItemRecord _itemRecord;
    public SaveLevelRequest() : base(BoltGameID.PictureMarketplace, BoltGameID.NetworkServiceSet)
    { }

    public void Inject(ItemRecord value)
    {
        _itemRecord = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        // The answer is kept in the base field failureAnswer; ProcessResponse reads that same
        // field back to report success.
        failureAnswer = answer;
        return this;
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(BoltGameID.GetHighDefImagesAsMarketPlacePicture);
        message.Add(_itemRecord.GetItemId());
        message.Add(_itemRecord.GetTitle());
        message.Add(_itemRecord.GetDescription());
        message.Add(_itemRecord.GetIcon().EncodeToPNG());
        message.Add(GA.SettingsGA.Build);

        return message;
    }

    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        uint leafIndex = 0;
        // The outcome is the boolean at index 0 of the response.
        bool levelSavedSuccessfully = message.GetBoolean(leafIndex);
        successAction = () =>
        {
            IServiceAnswer<bool> answer = failureAnswer as IServiceAnswer<bool>;
            if(answer != null && answer.succeed != null)
            {
                answer.succeed(levelSavedSuccessfully);
            }
        };
    }
}
