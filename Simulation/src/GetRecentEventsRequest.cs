using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches the player's recent save records from the server and answers with HistoryData.
/// </summary>
sealed class GetRecentEventsRequest : MessageServiceRequest, IAnswerOnComplete<HistoryData>, IRequestOwner, IServiceRequest, IAbstractTask, ITask
{
    event Action<bool> onComplete;

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public IAbstractTask OnComplete(Action<bool> in_Handler)
    {
        onComplete += in_Handler;
        return this;
    }

    public GetRecentEventsRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640))
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<HistoryData> answer)
    {
        // The answer is kept in failureAnswer; the success path below casts it back to reach
        // succeed.
        failureAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        base.Execute();
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700081914));
        return message;
    }

    /// <summary>
    /// Reply layout: a record count, then a name and a tick count for each record, read in that
    /// order.
    /// </summary>
    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        uint index = 0;

        List<SaveRecord> returnedRecords = new List<SaveRecord>();

        var recordCount = message.GetInt(index++);

        for (var i = 0; i < recordCount; i++)
        {
            var record = new SaveRecord();
            record.Name = message.GetString(index++);
            // The long is taken as DateTime ticks, the 100-nanosecond units counted from year 1.
            record.Timestamp = new DateTime(message.GetLong(index++));

            returnedRecords.Add(record);
        }

        // Results go to the answer only when successAction is invoked, not while the message is
        // parsed.
        successAction = delegate
        {
            var data = new HistoryData();
            data.records = returnedRecords;

            var answer = failureAnswer as IServiceAnswer<HistoryData>;
            // isDone and progress are set before callbacks so handlers see the task as complete.
            isDone = true;
            progress = 1.0f;
            if (answer != null && answer.succeed != null)
                answer.succeed(data);

            if (onComplete != null)
                onComplete(true);
        };
    }
}
