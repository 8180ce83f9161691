/*
 * Sends a uid to the message service and reports the single boolean in the reply to the answer set
 * with SetAnswer. Inject must come before the request is built, or the default uid 0 is sent.
 * ProcessResponse does not finish the task itself. It stores a successAction that marks the task
 * done, hands the boolean to the answer and fires the onComplete listeners.
 */
using System;
using Svelto.Tasks;
using Svelto.ServiceLayer;
using PlayerEvriVex;

internal sealed class StatusRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<uint>, RestoreFeaturedRequest, IServiceRequest, IAbstractTask, ITask
{
	public StatusRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640))
	{
	}

	public void Inject(uint uid)
	{
		this.uid = uid;
	}

	protected override void ProcessResponse(Message message)
	{
		bool data = message.GetBoolean(0u);
		this.successAction = new System.Action(() =>
		{
			IServiceAnswer<bool> serviceAnswer = this.failureAnswer as IServiceAnswer<bool>;
			this.isDone = true;
			this.progress = 1f;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(data);
			}
			if (this.onComplete != null)
			{
				this.onComplete(true);
			}
		}
		);
	}

	protected override Message BuildRequest()
	{
		Message result = Message.Create(ResourceStrings.Lookup(-700082533));
		result.Add(this.uid);
		return result;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
	{
		this.failureAnswer = answer;
		return this;
	}

	public float progress
	{
		get
		{
			return this.m_progress;
		}
		private set
		{
			this.m_progress = value;
		}
	}

	public bool isDone
	{
		get
		{
			return this.m_isDone;
		}
		private set
		{
			this.m_isDone = value;
		}
	}

	public IAbstractTask OnComplete(System.Action<bool> action)
	{
		// Listeners are combined, so each call adds one more rather than replacing earlier ones.
		this.onComplete = (System.Action<bool>)Delegate.Combine(this.onComplete, action);
		return this;
	}

	private event System.Action<bool> onComplete;

	private uint uid;

	private bool m_isDone;

	private float m_progress;
}
