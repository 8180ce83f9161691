/*
 * Request that sends one uint and acts as a task with done, progress and completion callbacks.
 * Inject stores the value, and BuildRequest appends it to a newly created message. ProcessResponse
 * reads the boolean at index 0 but only stores a closure in successAction. When that closure runs,
 * it sets done and progress to 1, passes the boolean to the answer's succeed callback, and calls
 * the onComplete handlers. Until then, isDone is false and progress is 0.
 */
using SocialServiceLayer;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using ExitGames.Client.Photon;
using System;
using System.Linq;

internal sealed class ProgressTrackedRequest : MessageServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest<uint>, HideFeaturedRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
    uint requestValue;
    System.Action<bool> onComplete;
    bool done;
    float progressValue;

    public ProgressTrackedRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640))
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    void AddOnComplete(System.Action<bool> handler)
    {
        onComplete += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    void RemoveOnComplete(System.Action<bool> handler)
    {
        onComplete -= handler;
    }

    public bool isDone { get { return done; } }

    private void SetIsDone(bool value)
    {
        done = value;
    }

    public float progress { get { return progressValue; } }

    private void SetProgress(float value)
    {
        progressValue = value;
    }

    public void Inject(uint value)
    {
        requestValue = value;
    }

    /// <summary>
    /// Handlers are combined into one delegate, and returning this lets calls be chained.
    /// </summary>
    public IAbstractTask OnComplete(System.Action<bool> handler)
    {
        onComplete += handler;
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        // The answer is kept in the base class's failureAnswer field, and the success closure
        // reads it back from there.
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        var msg = Message.Create(ResourceStrings.Lookup(-700081505));

        msg.Add(requestValue);

        return msg;
    }

    protected override void ProcessResponse(Message message)
    {
        // The response flag is read now and captured by the closure, which uses it later.
        var succeeded = message.GetBoolean(0);
        successAction = () =>
              {
                  var cast = (failureAnswer as IServiceAnswer<bool>);

                  SetIsDone(true);
                  SetProgress(1f);

                  if (cast != null && cast.succeed != null)
                      cast.succeed(succeeded);

                  // The completion handlers always get true, even when the response flag is false.
                  // In that case the answer gets false and onComplete still gets true.
                  if (onComplete != null)
                      onComplete(true);
              };
    }
}
