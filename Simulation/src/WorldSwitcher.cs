using System;
using Utility;
using System.Collections;
using UnityEngine;
using System.Linq;
using Svelto.Tasks; 

internal sealed class WorldSwitcher : IDispatchWorldSwitching
{
	public event Action<bool> OnWorldJustSwitched
    {
        add
        {
            onWorldJustSwitched += value;
        }
        remove
        {
            onWorldJustSwitched -= value;
        }
    }

	public WorldSwitcher()
	{
		beforeSwitchCallback = EmptyCallback;
		switchingTasks = new Svelto.Tasks.ParallelTaskCollection();
		loadingScreenNames = new string[] {
			"LoadingScreen",
			"MultiplayerLoadingScreen"
		};
	}

    public Action beforeSwitchCallback;

    public float switchDelay;
    public static bool IsWorldActive = true;

    private bool isLoadingLevel;
    private Svelto.Tasks.ParallelTaskCollection switchingTasks;
    private string[] loadingScreenNames;
    private Action<bool> onWorldJustSwitched;
    private DriveOptions gameState;
    private CommandFactory2 levelConfig;
    private TargetViewRegistry playerData;
    private Svelto.Factories.IGameObjectFactory loadingScreenFactory;
    private static WorldState currentState = new WorldState();
	
	[Svelto.IoC.Inject]
    public DriveOptions GameState
    {
        private get
        {
            return gameState;
        }
        set
        {
            gameState = value;
        }
    }
	
	[Svelto.IoC.Inject]
    public CommandFactory2 LevelConfig
    {
        private get
        {
            return levelConfig;
        }
        set
        {
            levelConfig = value;
        }
    }
	
	[Svelto.IoC.Inject]
    public TargetViewRegistry PlayerData
    {
        private get
        {
            return playerData;
        }
        set
        {
            playerData = value;
        }
    }
	
	[Svelto.IoC.Inject]
    public Svelto.Factories.IGameObjectFactory LoadingScreenFactory
    {
        private get
        {
            return loadingScreenFactory;
        }
        set
        {
            loadingScreenFactory = value;
        }
    }

    public Svelto.Tasks.ParallelTaskCollection OnWorldIsSwitching
    {
        get
        {
            return switchingTasks;
        }
    }

    public static GameModeType GetGameMode()
    {
        return currentState.gameMode;
    }

    public static uint GetLevelIndex()
    {
        return currentState.levelIndex;
    }

    /// <summary>
    /// Unlike the static getters around it, this reads an instance field, so it returns the first
    /// loading-screen name regardless of the current world state.
    /// </summary>
    public string GetSceneName()
    {
        return GetLoadingScreenName(0);
    }

    public static InputSnapshot GetWorldType()
    {
        return currentState.worldType;
    }

    public static bool IsPendingSwitch()
    {
        return currentState.switchPending;
    }

    public static bool IsFinalized()
    {
        return currentState.switchFinalized;
    }
	
	/// <summary>
	/// Finishes a switch. The first call after startup has no stored position to restore, so it
	/// only arms the flag; later calls move the character motor back to where StorePlayerPosition
	/// left it.
	/// </summary>
	public void CompleteSwitchIn()
	{
		if(currentState.hasPreviousPosition)
		{
			// Assumes a CharacterMotorEx exists in the newly loaded scene; FindObjectOfType
			// returns null otherwise and the next line would throw.
			CharacterMotorEx characterMotorEx = UnityEngine.Object.FindObjectOfType<CharacterMotorEx>();
			characterMotorEx.SetPreviousPositionOrientation(currentState.lastPosition, currentState.lastRotation);
		}
		else
		{
			currentState.hasPreviousPosition = true;
		}
		// Subscribers get true here and false from BeginSwitchOut, so the bool marks whether the
		// world has just become active.
		IsWorldActive = true;
		SafeEvent.SafeRaise<bool>(onWorldJustSwitched, true);
	}
	
	public void BeginSwitchOut()
	{
		IsWorldActive = false;
		SafeEvent.SafeRaise<bool>(onWorldJustSwitched, false);
	}

    public void StartSwitch(bool instant)
    {
		// Stopping every running task first keeps an earlier switch coroutine from racing this
		// one.
		TaskRunner.Instance.StopAllTasksAndDestroy();
        TaskRunner.Instance.Run(SwitchWorld(instant), false);
    }

    public void SwitchToLevel(MatchSetupData setup)
    {
        MarkSwitchPending();
        SetSwitchFinalized(setup.IsEnabled());
        SetGameMode(setup.GetGameMode());
        // The level index is filled from the setup's maximum player count, not from a separate
        // level field.
        SetLevelIndex(setup.GetMaxPlayers());
        SetWorldType(setup.GetRules());
		
        TaskRunner.Instance.StopAllTasksAndDestroy();
        TaskRunner.Instance.Run(SwitchScene(setup.GetName(), true), false);
    }
	
	public void SwitchToGameMode(GameModeType gameMode, uint levelIndex, MatchSetupData setup)
	{
		currentState.gameMode = gameMode;
		ResetForGameMode(levelIndex);
        SetWorldType(setup.GetRules());
		 
		TaskRunner.Instance.StopAllTasksAndDestroy();
        TaskRunner.Instance.Run(SwitchScene(setup.GetName(), false), false);
	}
	
    private GenericLoadingScreen BuildLoadingScreen(string sceneName)
    {
        GameObject gameObject = LoadingScreenFactory.Build("Scenes/Menu/" + sceneName);
        gameObject.SetActive(true);
        GenericLoadingScreen component = gameObject.GetComponent<GenericLoadingScreen>();
        return component;
    }

    private GenericLoadingScreen BuildMultiplayerLoadingScreen(string sceneName)
    {
        GameObject gameObject;
		// The Pit mode gets its own loading screen prefab; every other mode uses the standard
		// multiplayer one.
		if(GetGameMode() != GameModeType.Pit)
		{
			gameObject = LoadingScreenFactory.Build("Scenes/Menu/MultiplayerLoadingScreen");
		}
		else
		{
			gameObject = LoadingScreenFactory.Build("Scenes/Menu/PileLoadingScreenTest");
		}
        // Places the loading screen 1000 units above the origin, out of the way of scene content
        // near the origin.
        gameObject.transform.position = new Vector3(0f, 1000f, 0f);
        gameObject.SetActive(true);
        MultiplayerLoadingScreen component = gameObject.GetComponent<MultiplayerLoadingScreen>();
        component.SetSceneName(sceneName);
        return component;
    }

    private void StorePlayerPosition()
    {
        // Runs before the position is read, so a callback that moves the player affects what gets
        // stored. Defaults to a no-op, so the call is never null.
        beforeSwitchCallback();
		
        CharacterMotorEx component = UnityEngine.Object.FindObjectOfType(typeof(CharacterMotorEx)) as CharacterMotorEx;
        Transform transform = component.transform;
		
		currentState.lastPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		currentState.lastRotation = component.LookEulerian;
    }

    private string GetLoadingScreenName(int index)
    {
        // Any out-of-range index, including negatives, falls back to the first name instead of
        // throwing.
        if (index < 0 || index >= loadingScreenNames.Length)
        {
            index = 0;
        }
        return loadingScreenNames[index];
    }

    /// <summary>
    /// loadingScreen is accepted but not used in this method body.
    /// </summary>
    private IEnumerable LoadLevel(string sceneName, GenericLoadingScreen loadingScreen)
    {
		// Rejects a second load while one is in progress. Nothing shown resets isLoadingLevel, so
		// a second LoadLevel on the same instance throws.
		if (isLoadingLevel)
		{
			throw new Exception(ResourceStrings.Lookup(-700166106));
		}
		isLoadingLevel = true;
        yield return Application.LoadLevelAsync(sceneName);
    }
	
	private void SetGameMode(GameModeType gameMode)
	{
		currentState.gameMode = gameMode;
	}

    private void SetLevelIndex(uint levelIndex)
    {
        currentState.levelIndex = levelIndex;
    }

    private void SetWorldType(InputSnapshot worldType)
    {
        currentState.worldType = worldType;
    }
	
	private void SetSwitchFinalized(bool finalized)
	{
		currentState.switchFinalized = finalized;
	}
	
	private void MarkSwitchPending()
	{
		currentState.switchPending = true;
	}
	
	private void ResetForGameMode(uint levelIndex)
	{
		currentState.switchPending = false;
        currentState.switchFinalized = false;
        // Stores levelIndex minus one. A value of 0 wraps to uint.MaxValue; for example, 3 is
        // stored as 2.
        SetLevelIndex(levelIndex - 1u);
	}

    private IEnumerator SwitchWorld(bool instant)
    {
        GameState.IsEnabled = false;
        Utility.Console.Log("REASON TO INITIATE CLIENT AGAIN: " + instant);
        if (!instant)
        {
            yield return new WaitForSeconds(switchDelay);
        }
		
        // Waits for every task registered through OnWorldIsSwitching to finish before the loading
        // screen is built, so listeners can block the switch.
        yield return OnWorldIsSwitching;
        string sceneName = ResourceStrings.Lookup(-700061715);
        GenericLoadingScreen loadingScreen = BuildLoadingScreen(sceneName);
        yield return LoadLevel(sceneName, loadingScreen);
    }

    private IEnumerator SwitchScene(string sceneName, bool isMultiplayer)
    {
        GenericLoadingScreen loadingScreen = null;
        GameState.IsEnabled = false;
        Utility.Console.Log("LOADING LEVEL: "  + sceneName);
        // Captures the position before the switch tasks run and before the scene unloads, while
        // the character motor still exists.
        StorePlayerPosition();
        yield return OnWorldIsSwitching;
        if (isMultiplayer)
        {
            loadingScreen = BuildMultiplayerLoadingScreen(sceneName);
        }
        else
        {
            loadingScreen = BuildLoadingScreen(sceneName);
        }
        yield return LoadLevel(sceneName, loadingScreen);
    }

    private static readonly Action EmptyCallback = delegate { };

    /// <summary>
    /// Process-wide switch state shared by the static getters. The defaults are the ranked mode,
    /// level 1 and world type 1 until a switch overwrites them.
    /// </summary>
    private sealed class WorldState
    {
		public Vector3 lastPosition;
		
		public Vector3 lastRotation;
		
		public GameModeType gameMode = GameModeType.Ranked;
		
		public uint levelIndex = 1u;
		
		public InputSnapshot worldType = (InputSnapshot)1;
		
		public bool switchPending;
		
		public bool switchFinalized;
		
		public bool hasPreviousPosition;
    }
}
