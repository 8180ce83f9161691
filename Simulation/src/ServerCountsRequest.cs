/// <summary>
/// Requests a pair of uint limits from the server with an argument-free message and hands them to
/// the answer's succeed callback as a UintRange.
/// </summary>
internal sealed class ServerCountsRequest : MessageServiceRequest, GetUploadLimitsRequest, Svelto.ServiceLayer.IAnswerOnComplete<UintRange>, Svelto.ServiceLayer.IServiceRequest {
    public ServerCountsRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640)) {
    }
    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<UintRange> answer) {
        failureAnswer = answer;
        return this;
    }
    protected override PlayerEvriVex.Message BuildRequest() {
        PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082964), new object[0]);
        return message;
    }
    protected override void ProcessResponse(PlayerEvriVex.Message response) {
        // Without a set answer, or with one of another answer type, the response is dropped
        // without calling anything.
        if (failureAnswer == null) {
            return;
        }
        Svelto.ServiceLayer.IServiceAnswer<UintRange> answer = failureAnswer as Svelto.ServiceLayer.IServiceAnswer<UintRange>;
        if (answer == null) {
            return;
        }
        UintRange range = new UintRange();
        // Response field 0 becomes Min and field 1 becomes Max.
        range.Min = response.GetUInt(0u);
        range.Max = response.GetUInt(1u);
        answer.succeed.Invoke(range);
    }
}
