/*
 * When executed, writes the injected uint to ServiceCache.Revision and then calls the answer's
 * success callback if it has one.
 */
using Svelto.ServiceLayer;

class SetValueServiceRequest : IServiceRequest<uint>, VersionRequest, IAnswerOnComplete
{
    uint _value;
    IServiceAnswer _answer;

    public void Inject(uint obj)
    {
        _value = obj;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _answer = answer;

        return this;
    }

    public void Execute()
    {
        ServiceCache.Revision = _value;

        if (_answer.succeed != null)
            _answer.succeed();
    }
}
