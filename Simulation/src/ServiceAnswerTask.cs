/*
 * Answers a string service request straight from ServiceCache.LastKey, without any server round
 * trip, and then reports itself finished as a task. A caller stores the answer with SetAnswer and
 * adds completion callbacks with OnComplete before calling Execute. Execute passes the cached key
 * to the answer's succeed callback, sets the task done at progress 1, and fires onComplete with
 * true.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ServiceAnswerTask : IAnswerOnComplete<string>, ValidationRequest, IServiceRequest, IAbstractTask, ITask
{
	[MethodImpl(MethodImplOptions.Synchronized)]
	private void AddOnComplete(Action<bool> a)
	{
		onComplete += a;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void RemoveOnComplete(Action<bool> a)
	{
		onComplete -= a;
	}

	public float progress
	{
		get
		{
			return _progress;
		}
	}

	private void SetProgress(float a)
	{
		_progress = a;
	}

	public IAbstractTask OnComplete(Action<bool> a)
	{
		onComplete += (Action<bool>)(a);
		return (IAbstractTask)(this);
	}

	public IServiceRequest SetAnswer(IServiceAnswer<string> answer)
	{
		_answer = (IServiceAnswer<string>)(answer);
		return (IServiceRequest)(this);
	}

	private IServiceAnswer<string> _answer;

	private Action<bool> onComplete;

	public bool isDone
	{
		get
		{
			return doneUpdate;
		}
	}

	private void SetIsDone(bool a)
	{
		doneUpdate = a;
	}

	public void Execute()
	{
		// SetAnswer must run before Execute, because _answer itself is read without a null check;
		// only a missing succeed callback is skipped.
		if (this._answer.succeed != null)
			this._answer.succeed((string)(ServiceCache.LastKey));
		SetIsDone((bool)(true));
		SetProgress((float)(1f));
		if (this.onComplete != null)
			this.onComplete((bool)(true));
	}

	private bool doneUpdate;

	private float _progress;
}
