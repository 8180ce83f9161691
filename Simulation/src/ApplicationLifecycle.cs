/*
 * Coordinates the moment the application becomes ready. Once injected, it waits for a single ready
 * event. When that event fires, it runs the pending idle callbacks once, runs the show callbacks,
 * asks the server to upload the current state and starts the game time provider. Registered
 * callbacks are held in multicast delegates that start as empty no-op lambdas, so invoking them
 * never needs a null check. A failed upload opens an error window whose retry stops the time
 * provider and runs a confirm command. Framework destruction drops the listener and resets both
 * callback lists.
 */
using System;
using System.Runtime.CompilerServices;
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ApplicationLifecycle : IDependencyAware, IAnimatedPanel, IWaitForFrameworkDestruction
{
	public ApplicationLifecycle()
	{
		// Both lists start as a no-op delegate, so Invoke works even when nothing has registered;
		// += and -= then extend or shrink them.
		this.showCallbacks = delegate()
		{
		};
		this.idleCallbacks = delegate()
		{
		};
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddShowCallback(Action callback)
	{
		this.showCallbacks += callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddHideCallback(Action callback)
	{
		// Removes the callback from the show list, the same list AddShowCallback adds to. Removing
		// a delegate that was never added leaves the list unchanged.
		this.showCallbacks -= callback;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		this.ServiceEvents.AddListener(new Action(this.OnApplicationReady));
		// A PlayerInfo event whose player id the target registry reports as a Player target
		// switches the GUI to allow every shortcut; events for any other id are ignored.
		this.ActionRegistry.Subscribe(new Action<PlayerInfo>(delegate(PlayerInfo playerInfo)
		{
			if (this.PlayerState.IsPlayer(TargetType.Player, playerInfo.playerId))
			{
				this.GuiService.SetShortCutMode(ShortCutMode.AllShortCuts);
			}
		}));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate over the same instance method compares equal to the one added earlier, so
		// this removes the registered listener.
		this.ServiceEvents.RemoveListener(new Action(this.OnApplicationReady));
		this.idleCallbacks = delegate()
		{
		};
		this.showCallbacks = delegate()
		{
		};
	}

	[Inject]
	internal GuiScreenManager GuiService
	{
		private get
		{
			return this.guiService;
		}
		set
		{
			this.guiService = value;
		}
	}

	[Inject]
	internal EventBus ActionRegistry
	{
		private get
		{
			return this.actionRegistry;
		}
		set
		{
			this.actionRegistry = value;
		}
	}

	[Inject]
	internal TargetRegistry PlayerState
	{
		private get
		{
			return this.playerState;
		}
		set
		{
			this.playerState = value;
		}
	}

	[Inject]
	internal ApplicationEvents ServiceEvents
	{
		private get
		{
			return this.serviceEvents;
		}
		set
		{
			this.serviceEvents = value;
		}
	}

	[Inject]
	internal CommandFactory2 ObjectBuilder
	{
		private get
		{
			return this.objectBuilder;
		}
		set
		{
			this.objectBuilder = value;
		}
	}

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	[Inject]
	internal GameTimeProvider FrameworkController
	{
		private get
		{
			return this.frameworkController;
		}
		set
		{
			this.frameworkController = value;
		}
	}

	public void AddIdleCallback(Action callback)
	{
		this.idleCallbacks += callback;
	}

	private void OnApplicationReady()
	{
		// Unsubscribing first means a later ready event does not run this handler again.
		this.ServiceEvents.RemoveListener(new Action(this.OnApplicationReady));
		this.isReady = true;
		if (this.IsReady())
		{
			this.idleCallbacks.Invoke();
			// Idle callbacks are one-shot, so the list is reset after running them; show callbacks
			// stay registered.
			this.idleCallbacks = delegate()
			{
			};
			this.showCallbacks.Invoke();
			this.UploadState();
		}
		// The time provider starts whether or not the readiness check passed.
		this.FrameworkController.Start();
	}

	private bool IsReady()
	{
		bool result = true;
		return this.isReady == result;
	}

	private void UploadState()
	{
		IUploadCurrentStateRequest uploadCurrentStateRequest = this.RequestFactory.Create<IUploadCurrentStateRequest>();
		// The answer separates two outcomes. A call that completes but reports false opens a
		// retryable error window wired to OnRetry. A service-level failure goes to OnUploadFailed
		// instead.
		uploadCurrentStateRequest.SetAnswer(new ServiceAnswer<bool>(delegate(bool succeeded)
		{
			if (!succeeded)
			{
				ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700158339)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700158377)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), new Action(this.OnRetry)), null, true);
			}
		}, new Action<ServiceBehaviour>(this.OnUploadFailed)));
		uploadCurrentStateRequest.Execute();
	}

	private void OnUploadFailed(ServiceBehaviour behaviour)
	{
		ErrorWindow.ShowStandardErrorWindow(behaviour);
	}

	private void OnRetry()
	{
		this.FrameworkController.Stop();
		ConfirmCommand confirmCommand = this.ObjectBuilder.Build<ConfirmCommand>();
		confirmCommand.Execute();
	}

	private bool isReady;

	private Action showCallbacks;

	private Action idleCallbacks;

	private GuiScreenManager guiService;

	private EventBus actionRegistry;

	private TargetRegistry playerState;

	private ApplicationEvents serviceEvents;

	private CommandFactory2 objectBuilder;

	private IServiceRequestFactory requestFactory;

	private GameTimeProvider frameworkController;
}
