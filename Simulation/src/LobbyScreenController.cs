/*
 * Takes the multiplayer loading screen through to the lobby and hands control back when a
 * countdown ends. After injection it subscribes to a loaded event, in ranked or default mode also
 * waits for an initialized signal, and wires up the progress bar on the scene's loading screen. On
 * framework initialization a coroutine locks shortcuts and chat and polls each frame until the
 * lobby is ready, then fills the bar, swaps the loading screen for the lobby object and runs the
 * idle callback. It then polls until the countdown stops, restores cursor and shortcuts, and runs
 * the show callbacks.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;
using Svelto.Tasks;

internal class LobbyScreenController : IDependencyAware, IAnimatedPanel, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	public LobbyScreenController()
	{
		// Both callbacks start as no-op delegates so they can be invoked without null checks.
		this.idleCallback = delegate()
		{
		};
		this.showCallback = delegate()
		{
		};
	}

	/// <summary>
	/// Synchronized locks on the instance, so concurrent adds and removes on the multicast delegate
	/// do not lose updates.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddShowCallback(Action callback)
	{
		this.showCallback += callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddHideCallback(Action callback)
	{
		// Removes from the same showCallback list that AddShowCallback adds to.
		this.showCallback -= callback;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		this.CallbackQueue.AddListener(new Action(this.OnLoaded));
		// Outside ranked or default mode isInitialized stays false, and IsReady skips that check.
		if (GameModeChecks.IsRankedOrDefault(WorldSwitcher.GetGameMode()))
		{
			this.FadeService.AddInitializedListener(delegate()
			{
				this.isInitialized = true;
			});
		}
		this.SetupLobbyRoot();
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		TaskRunner.Instance.Run(this.WaitForLobby(), true);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.idleCallback = delegate()
		{
		};
		// A new delegate for the same method and target compares equal, so this removes the
		// listener added at injection.
		this.CallbackQueue.RemoveListener(new Action(this.OnLoaded));
		this.DestroyLobbyRoot();
	}

	[Inject]
	public LobbyStartCountdown Gate
	{
		private get
		{
			return this.gate;
		}
		set
		{
			this.gate = value;
		}
	}

	[Inject]
	public ICursorMode CursorMode
	{
		private get
		{
			return this.cursorMode;
		}
		set
		{
			this.cursorMode = value;
		}
	}

	[Inject]
	public GuiScreenManager ShortCutInput
	{
		private get
		{
			return this.shortCutInput;
		}
		set
		{
			this.shortCutInput = value;
		}
	}

	[Inject]
	public ApplicationEvents CallbackQueue
	{
		private get
		{
			return this.callbackQueue;
		}
		set
		{
			this.callbackQueue = value;
		}
	}

	[Inject]
	public IContainer Container
	{
		private get
		{
			return this.container;
		}
		set
		{
			this.container = value;
		}
	}

	[Inject]
	public IGameObjectFactory GameObjectFactory
	{
		get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	[Inject]
	public GuiScreenManager GuiInput
	{
		private get
		{
			return this.guiInput;
		}
		set
		{
			this.guiInput = value;
		}
	}

	[Inject]
	public CommandFactory2 DependencyBuilder
	{
		private get
		{
			return this.dependencyBuilder;
		}
		set
		{
			this.dependencyBuilder = value;
		}
	}

	[Inject]
	public MachineBootstrap FadeService
	{
		private get
		{
			return this.fadeService;
		}
		set
		{
			this.fadeService = value;
		}
	}

	[Inject]
	public ChatPresenterBase ParentScreen
	{
		private get
		{
			return this.parentScreen;
		}
		set
		{
			this.parentScreen = value;
		}
	}

	/// <summary>
	/// Replaces rather than adds, so only the last callback set before the lobby is built will run.
	/// </summary>
	public void AddIdleCallback(Action callback)
	{
		this.idleCallback = callback;
	}

	private void OnLoaded()
	{
		this.isLoaded = true;
	}

	private IEnumerator WaitForLobby()
	{
		this.ShortCutInput.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
		this.CursorMode.PushFreeMode();
		this.ParentScreen.SetChatActive(false);
		LobbyPlayerListView playerListView = this.LobbyRoot.GetComponent<LobbyPlayerListView>();
		this.Container.Inject<LobbyPlayerListView>(playerListView);
		// Each yield waits one frame before checking again; there is no timeout.
		while (!this.IsReady(playerListView))
		{
			yield return null;
		}
		this.progressBar.Fill();
		this.DestroyLobbyRoot();
		this.CursorMode.PushNoKeyInputMode();
		this.BuildLobbyObject();
		this.ShortCutInput.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
		// Reset to a no-op right after running, so the idle callback fires at most once.
		this.idleCallback();
		this.idleCallback = delegate()
		{
		};
		this.ParentScreen.SetChatActive(true);
		while (!this.Gate.IsStopped())
		{
			yield return null;
		}
		this.CursorMode.PopFreeMode();
		this.CursorMode.PopFreeMode();
		this.ShortCutInput.SetShortCutMode(ShortCutMode.AllShortCuts);
		this.showCallback();
	}

	private bool IsReady(LobbyPlayerListView playerListView)
	{
		bool result = true;
		// True only when all three hold: the loaded event has fired, the initialized signal has
		// arrived if the mode needs it, and the player list reports open.
		return this.isLoaded && (!GameModeChecks.IsRankedOrDefault(WorldSwitcher.GetGameMode()) || this.isInitialized) && playerListView.IsOpen() == result;
	}

	private void SetupLobbyRoot()
	{
		// Needs a MultiplayerLoadingScreen in the scene at injection time; if none exists, the
		// .gameObject access throws.
		this.LobbyRoot = UnityEngine.Object.FindObjectOfType<MultiplayerLoadingScreen>().gameObject;
		this.progressBar = this.LobbyRoot.GetComponent<LobbyProgressBar>();
		this.Container.Inject<LobbyProgressBar>(this.progressBar);
		this.progressBar.Initialise(this.CallbackQueue);
	}

	private void DestroyLobbyRoot()
	{
		UnityEngine.Object.Destroy(this.LobbyRoot);
	}

	/// <summary>
	/// Virtual so a subclass can build a different lobby object in place of the default resource.
	/// </summary>
	public virtual void BuildLobbyObject()
	{
		this.GameObjectFactory.Build(ResourceStrings.Lookup(-700158443));
	}

	public GameObject LobbyRoot;

	private LobbyProgressBar progressBar;

	private bool isLoaded;

	private bool isInitialized;

	private Action idleCallback;

	private Action showCallback;

	private LobbyStartCountdown gate;

	private ICursorMode cursorMode;

	private GuiScreenManager shortCutInput;

	private ApplicationEvents callbackQueue;

	private IContainer container;

	private IGameObjectFactory gameObjectFactory;

	private GuiScreenManager guiInput;

	private CommandFactory2 dependencyBuilder;

	private MachineBootstrap fadeService;

	private ChatPresenterBase parentScreen;
}
