/*
 * Receives a Party through Inject, and on Execute hands that same party to seven injected services
 * in a fixed sequence: validation, lobby refresh, room state load, game mode selection, chat
 * platoon update, status report and friends platoon update. The only data passed between the steps
 * is the party reference stored by Inject.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class InitializeUnitCommand : IInjectableCommand<Party>, ICommand
{
	[Inject]
	internal PartyValidator ValidationService
	{
		private get
		{
			return this.validationService;
		}
		set
		{
			this.validationService = value;
		}
	}

	[Inject]
	internal LobbyScreen PlacementService
	{
		private get
		{
			return this.placementService;
		}
		set
		{
			this.placementService = value;
		}
	}

	[Inject]
	internal RoomJoinService CostService
	{
		private get
		{
			return this.costService;
		}
		set
		{
			this.costService = value;
		}
	}

	[Inject]
	internal GameModeAvailabilityHandler InventoryService
	{
		private get
		{
			return this.inventoryService;
		}
		set
		{
			this.inventoryService = value;
		}
	}

	[Inject]
	internal ChatPresenterBase ScoringService
	{
		private get
		{
			return this.scoringService;
		}
		set
		{
			this.scoringService = value;
		}
	}

	[Inject]
	internal GameRegistration ReportService
	{
		private get
		{
			return this.reportService;
		}
		set
		{
			this.reportService = value;
		}
	}

	[Inject]
	internal FriendsManager PersistenceService
	{
		private get
		{
			return this.persistenceService;
		}
		set
		{
			this.persistenceService = value;
		}
	}

	/// <summary>
	/// Stores the party and returns this command, so Inject and Execute can be chained. Execute
	/// relies on Inject having run first; otherwise every service receives a null party.
	/// </summary>
	public ICommand Inject(Party command)
	{
		this.party = command;
		return this;
	}

	public void Execute()
	{
		// Validation runs before any of the other services read the party.
		this.ValidationService.Validate(this.party);
		this.PlacementService.Refresh(this.party);
		this.CostService.LoadRoomState(this.party);
		this.InventoryService.SetGameMode(this.party);
		this.ScoringService.UpdatePlatoon(this.party);
		this.ReportService.SendStatusReport(this.party);
		this.PersistenceService.SetPlatoon(this.party);
	}

	private Party party;

	private PartyValidator validationService;

	private LobbyScreen placementService;

	private RoomJoinService costService;

	private GameModeAvailabilityHandler inventoryService;

	private ChatPresenterBase scoringService;

	private GameRegistration reportService;

	private FriendsManager persistenceService;
}
