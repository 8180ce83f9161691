using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the game services which serial pieces of the robot are burnt and how many: the reply holds
/// the number of pieces at index 0, then each piece's id and count.
/// </summary>
internal sealed class ReadSerialBurnServiceRequest : MessageServiceRequest, IAnswerOnComplete<ItemCountTable>, ReadSerialBurnAnswerRequest, IServiceRequest
{
    public ReadSerialBurnServiceRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ItemCountTable> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        return Message.Create(nameof(ReadSerialBurnAnswerRequest));
    }

    protected override void ProcessResponse(Message message)
    {
        ItemCountTable table = new ItemCountTable();
        int pieces = message.GetInt(0);
        for (uint i = 0; i < pieces; i++)
        {
            table.ItemCounts[message.GetUInt(1 + 2 * i)] = message.GetUInt(2 + 2 * i);
        }
        successAction = delegate
        {
            IServiceAnswer<ItemCountTable> answer = failureAnswer as IServiceAnswer<ItemCountTable>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(table);
            }
        };
    }
}
