using System;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Sends one named setting, its id and label, to the server and answers with the server's boolean
/// result.
/// </summary>
sealed class SaveSettingsRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<NamedValue>, IRequestAnswerHandler, IServiceRequest, IAbstractTask, ITask
{
    NamedValue _data;

    event Action<bool> onComplete;

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public SaveSettingsRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640))
    {
    }

    public IAbstractTask OnComplete(Action<bool> in_Handler)
    {
        onComplete += in_Handler;
        return this;
    }

    public void Inject(NamedValue data)
    {
        // Copies id and label into a new NamedValue so later changes to the caller's object do not
        // alter what is sent.
        _data = new NamedValue();
        _data.id = data.id;
        _data.label = data.label;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082503));
        message.Add(_data.id);
        message.Add(_data.label);
        // Field order in the message is id, label, then the build value, and the server reads it
        // in that order.
        message.Add(GA.SettingsGA.Build);
        return message;
    }

    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        uint index = 0;
        // Only the first boolean of the reply is read.
        bool result = message.GetBoolean(index++);

        successAction = delegate
        {
            var answer = failureAnswer as IServiceAnswer<bool>;
            isDone = true;
            progress = 1.0f;
            if (answer != null && answer.succeed != null)
                answer.succeed(result);

            // onComplete always gets true once the reply is handled, even when result is false.
            if (onComplete != null)
                onComplete(true);
        };
    }
}
