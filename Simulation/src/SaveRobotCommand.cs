using System;
using System.Collections.Generic;
using Mothership;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Command that saves the current robot, registers its data and then switches to practice mode; it
/// is injected with a MatchSetupData before Execute runs.
/// </summary>
internal class SaveRobotCommand : IInjectableCommand<MatchSetupData>, ICommand
{
	protected MatchSetupData payload;
	[Inject]
	public RoboData RobotData
	{
		private get;
		set;
	}

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get;
		set;
	}

	[Inject]
	public RobotValidationController ActionQueue
	{
		private get;
		set;
	}

	[Inject]
	public LocalServiceFactory LocalRequestFactory
	{
		private get;
		set;
	}

	[Inject]
	public WeaponCountTracker RobotRepository
	{
		private get;
		set;
	}

	[Inject]
	public WorldSwitcher TransitionService
	{
		get;
		private set;
	}

	private GarageSlotSnapshot garageSlot;
	private GarageSlotSnapshot oppGarageSlot;
	private uint robotTier;
	/// <summary>
	/// Static, so it is shared by every instance; it is cleared before each use and holds only the
	/// most recent robot.
	/// </summary>
	static Dictionary<string, AssetHandle> dict = new Dictionary<string, AssetHandle>();
	public ICommand Inject(MatchSetupData input)
	{
		payload = input;
		return this;
	}

	public void Execute()
	{
		Continue();
	}

	virtual protected void OnSaveCompleted()
	{
		this.TransitionService.SwitchToGameMode(GameModeType.PraticeMode, robotTier, payload);
	}
	
	void Continue()
	{
		// The registry is cleared and its timer reset only after the save callback fires, so the
		// earlier entries stay in place until the save finishes.
		ActionQueue.SaveRobot(() =>
		{
			MachineRegistry.Clear();
			MachineRegistry.ResetTimer();
			CommenceRobotStealing();
		});
	}

	/// <summary>
	/// Loads the garage slot, then requests the compressed robot data.
	/// </summary>
	void CommenceRobotStealing()
	{
		GarageSlotGet serviceGarageSlot = RequestFactory.Create<GarageSlotGet>();
		serviceGarageSlot.SetAnswer(new ServiceAnswer<GarageSlotSnapshot>(OnYourGarageSlotGet, OnError));
		// The compress request needs garageSlot.slotId, so it is started only after the slot
		// request in this collection completes.
		ParallelTaskCollection tasks = new ParallelTaskCollection();
		tasks.Add(serviceGarageSlot);
		tasks.onComplete += () =>
		{
			// This reads garageSlot, which is set by OnYourGarageSlotGet; if the slot request
			// failed, OnError ran instead and garageSlot may be unset here.
			CompressRobotRequest compressRequest = RequestFactory.Create<CompressRobotRequest, AssetVersion>(new AssetVersion(ServiceLocator.GetInstance().GetUserName(), garageSlot.SlotId));
			compressRequest.SetAnswer(new ServiceAnswer<byte[]>(OnRobotCompressed, OnError));
			compressRequest.Execute();
		};
		TaskRunner.Instance.Run(tasks.GetEnumerator(), true);
	}

	void OnYourGarageSlotGet(GarageSlotSnapshot response)
	{
		// Both fields receive the same snapshot, so startData and finalData below come from one
		// slot.
		garageSlot = response;
		oppGarageSlot = response;
	}

	void OnError(ServiceBehaviour error)
	{
        ErrorWindow.ShowStandardErrorWindow(error);
	}

	/// <summary>
	/// Gets the final robot stats.
	/// </summary>
	void GetFinalRobotStats(byte[] compressedRobot)
	{
		string robotName; 
		robotData().GetRobotName(out robotName);
		uint Currslot = robotData().GetCurrentGarageSlot();
		uint level;
		robotData().GetLevel (out level);
		
		// This also fills the robotTier field, which OnSaveCompleted later passes to the mode
		// switch.
		robotData().GetTier(out robotTier);
		float rank;
		
		robotData().GetRank (out rank);
		
		
		AssetHandle currentData = new AssetHandle(
		robotName,
		Currslot.ToString("X8"),
		robotTier,
		rank
		);
		
		currentData.startData = garageSlot.RobotData.GetCompressedRobotData();
		currentData.weaponboardData = compressedRobot;
		currentData.bonusConfiguration = garageSlot.bonusConfiguration;
		currentData.weaponOrder = garageSlot.weaponOrder;
		currentData.finalData =oppGarageSlot.RobotData.GetCompressedRobotData();

		MachineRegistry.DefaultName = string.Empty;
		MachineRegistry.Register(currentData);

		dict.Clear ();
		// The key is the upper-cased token, so tokens that differ only in case map to the same
		// entry.
		dict [currentData.GetKey().ToUpper()] = currentData;
		
		IServiceRequestFactory localFactory = LocalRequestFactory;
		ICatalogInjectable finalTransactionCommand = localFactory.Create<ICatalogInjectable, Dictionary<string, AssetHandle>>(dict);
		finalTransactionCommand.Execute();

		// The switch to practice mode runs only after registration and the catalog command, and
		// only on the success path.
		OnSaveCompleted();		
	}

	void OnRobotCompressed(byte[] compressedRobot)
	{
		GetFinalRobotStats(compressedRobot);
	}

	RoboData robotData()
	{
		return RobotData;
	}
}
