using Svelto.ServiceLayer;

/// <summary>
/// Stores the injected token as the service cache's last key and then reports success.
/// </summary>
internal sealed class TokenServiceRequest : IServiceRequest<string>, TokenRequest, IAnswerOnComplete
{
    string _value;
    IServiceAnswer _answer;

    public void Inject(string value)
    {
        _value = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _answer = answer;

        return this;
    }

    public void Execute()
    {
        ServiceCache.LastKey = _value;

        if (_answer.succeed != null)
            _answer.succeed();
    }
}
