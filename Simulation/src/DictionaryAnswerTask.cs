using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Answers from the in-memory string cache without a server round trip, completing synchronously
/// inside Execute.
/// </summary>
internal sealed class DictionaryAnswerTask : IAnswerOnComplete<Dictionary<string, string>>, GameGuidRequest, ITask
{
    IServiceAnswer<Dictionary<string, string>> answer;
    Action<bool> onComplete;

    [MethodImpl(MethodImplOptions.Synchronized)] private void AddOnComplete(Action <bool> value) { onComplete += value; }
    [MethodImpl(MethodImplOptions.Synchronized)] private void RemoveOnComplete(Action <bool> value) { onComplete -= value; }
    public bool isDone
    {
        get { return done; }
    }

    Boolean done;
    private void SetIsDone(Boolean value) { done = value; }
    public float progress
    {
        get { return currentProgress; }
    }

    Single currentProgress;
    private void SetProgress(Single value) { currentProgress = value; }
    public IAbstractTask OnComplete(Action <bool> proc) { onComplete += proc; return this; }

    public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<string, string>> answer)
    {
        this.answer = answer;
        return this;
    }
    
    public void Execute()
    {
        // An empty cache is created on first use, so an empty dictionary is answered rather than
        // null.
        if (ServiceCache.StringsByKey == null)
            ServiceCache.StringsByKey = new Dictionary<string, string>();

        if (answer.succeed != null)
            answer.succeed(new Dictionary<string, string>(ServiceCache.StringsByKey));

        // Done and progress are set before onComplete runs, so listeners see a finished task.
        SetIsDone(true);
        SetProgress(1);
        if (onComplete != null)
            onComplete(true);
    }
}
