/*
 * Service request that sends a user id, name, client version and build value and reads back a
 * single boolean. Inject must run before BuildRequest, which reads the copied login data.
 * ProcessResponse does not answer at once; it stores a success action that marks the task done
 * with progress 1, passes the boolean to the answer and calls every OnComplete listener with true.
 */
using System;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class SettingsSyncRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<LoginData>, ServiceRequestMarker, IAbstractTask
{
	private LoginData dataClass;

	private Action<bool> onServiceComplete;

	public bool isDone
	{
		get;
		private set;
	}

	public float progress
	{
		get;
		private set;
	}

	public SettingsSyncRequest()
		: base("RoboRemodel", "getRoboRemodelLobbyResult")
	{
	}

	public IAbstractTask OnComplete(Action<bool> OnServiceComplete)
	{
		// Listeners accumulate with +=, so each call adds one more.
		onServiceComplete += OnServiceComplete;
		return this;
	}

	public void Inject(LoginData dataClass)
	{
		// Copies the three fields into its own instance, so reassigning them on the caller's
		// object later does not change the request.
		this.dataClass = new LoginData
		{
			userId = dataClass.userId,
			name = dataClass.name,
			clientVersion = dataClass.clientVersion
		};
	}

	public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
	{
		failureAnswer = answer;
		return this;
	}

	protected override Message BuildRequest()
	{
		Message message = Message.Create(ResourceStrings.Lookup(-700082576), new object[0]);
		message.Add(dataClass.userId);
		message.Add(dataClass.name);
		message.Add(dataClass.clientVersion);
		message.Add(GA.SettingsGA.Build);
		return message;
	}

	protected override void ProcessResponse(Message message)
	{
		uint num = 0u;
		bool b = message.GetBoolean(num++);
		// Stored for later execution, not run here. The listeners receive true whatever boolean
		// came back.
		successAction = delegate
		{
			IServiceAnswer<bool> serviceAnswer = failureAnswer as IServiceAnswer<bool>;
			isDone = true;
			progress = 1f;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(b);
			}
			if (onServiceComplete != null)
			{
				onServiceComplete(true);
			}
		};
	}
}
