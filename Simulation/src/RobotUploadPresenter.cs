/*
 * Runs the robot upload flow and several small framework helpers. RobotUploadPresenter checks an
 * upload request against a crf id, an upload count, eligibility and a wallet refresh. It then
 * prices the robot from its sunk cubes against ranking tiers, renders a thumbnail and publishes
 * the result through a service request. The other types turn a cell entry into a clock-cycle award
 * event, strip and rebuild by-ref, pointer and array wrappers on types, derive two vectors from a
 * collider, throttle a tower voice alert, relay pings, notify weakly held listeners once of
 * framework start and end, and merge bounds groups in priority order into one hierarchy root.
 * Pricing needs three service answers and one slot update to have arrived, and the views must be
 * bound before garage events fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Mothership;
using Mothership.Garage.Thumbnail;
using Simulation;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Services arrive through the [Inject] properties. OnDependenciesInjected then wires the garage
/// listeners and fires the requests that fill m_priceTiers, the upload limits and m_colorPalette.
/// The Bind methods must run before any garage event reaches ShowTriggerUploadView, because that
/// method uses m_triggerUploadView directly.
/// </summary>
internal sealed class RobotUploadPresenter : IDependencyAware
{
	private Mothership.TriggerUploadView m_triggerUploadView;

	private Mothership.RobotSubmissionView m_robotSubmissionView;

	private Mothership.Garage.Thumbnail.ThumbnailCreator m_thumbnailCreator;

	/// <summary>
	/// Tiers from the garage slots request, scanned in list order by OnWalletChanged; while this is
	/// null, pricing does not run.
	/// </summary>
	private List<DamageCalculator> m_priceTiers;

	private ColorPaletteData m_colorPalette;

	/// <summary>
	/// Starts at the Min of the limits answer, rises by one per successful publish and falls by one
	/// per removed robot. An upload is allowed only while this is below m_maxUploadCount.
	/// </summary>
	private uint m_uploadCount;

	/// <summary>
	/// Stays zero until the limits answer arrives, so until then the count check refuses every
	/// upload.
	/// </summary>
	private uint m_maxUploadCount;

	/// <summary>
	/// Allocated on each pricing pass; the same texture is re-rendered during camera moves and sent
	/// in the publish record.
	/// </summary>
	private UnityEngine.Texture2D m_thumbnail;

	/// <summary>
	/// Last slot given to the slot-updated listener; pricing reads its sunkCubes, so at least one
	/// update must arrive before OnWalletChanged prices.
	/// </summary>
	private GarageSlotDependency m_garageSlot;

	private GarageController m_garageService;

	private IServiceRequestFactory m_requestFactory;

	private Mothership.RobotShopLoadingPresenter m_loadingPresenter;

	private FrameTicker m_taskScheduler;

	private Mothership.IWallet m_wallet;

	private ErrorDialogController m_uploadEligibility;

	private ICubeDepotData m_cubeDepot;

	private ICubeCatalog m_cubeCatalog;

	private IWorldGrid m_machineModelProvider;

	/// <summary>
	/// Only the container sets these properties from outside; only this class reads them, through
	/// the private getters.
	/// </summary>
	[Inject]
	internal GarageController GarageService
	{
		private get
		{
			return this.m_garageService;
		}
		set
		{
			this.m_garageService = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.m_requestFactory;
		}
		set
		{
			this.m_requestFactory = value;
		}
	}

	[Inject]
	internal Mothership.RobotShopLoadingPresenter LoadingPresenter
	{
		private get
		{
			return this.m_loadingPresenter;
		}
		set
		{
			this.m_loadingPresenter = value;
		}
	}

	[Inject]
	internal FrameTicker TaskScheduler
	{
		private get
		{
			return this.m_taskScheduler;
		}
		set
		{
			this.m_taskScheduler = value;
		}
	}

	[Inject]
	internal Mothership.IWallet Wallet
	{
		private get
		{
			return this.m_wallet;
		}
		set
		{
			this.m_wallet = value;
		}
	}

	[Inject]
	internal ErrorDialogController UploadEligibility
	{
		private get
		{
			return this.m_uploadEligibility;
		}
		set
		{
			this.m_uploadEligibility = value;
		}
	}

	[Inject]
	internal ICubeDepotData CubeDepot
	{
		private get
		{
			return this.m_cubeDepot;
		}
		set
		{
			this.m_cubeDepot = value;
		}
	}

	[Inject]
	internal ICubeCatalog CubeCatalog
	{
		private get
		{
			return this.m_cubeCatalog;
		}
		set
		{
			this.m_cubeCatalog = value;
		}
	}

	[Inject]
	internal IWorldGrid MachineModelProvider
	{
		private get
		{
			return this.m_machineModelProvider;
		}
		set
		{
			this.m_machineModelProvider = value;
		}
	}

	/// <summary>
	/// Runs once every [Inject] property is set, so GarageService and RequestFactory are usable
	/// here. The three requests are independent and their answers may arrive in any order; each
	/// answer only stores its data.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		// The slot index is ignored; any slot change just shows the trigger view again.
		this.GarageService.AddSlotChangedListener(delegate(uint slot)
		{
			this.ShowTriggerUploadView();
		});
		this.GarageService.AddOpeningListener(new Action(this.ShowTriggerUploadView));
		this.GarageService.AddSlotUpdatedListener(new Action<GarageSlotDependency>(this.OnGarageSlotUpdated));
		GetGarageSlotsRequest garageSlotsRequest = this.RequestFactory.Create<GetGarageSlotsRequest>();
		garageSlotsRequest.SetAnswer(new ServiceAnswer<ItemListHolder>(delegate(ItemListHolder answer)
		{
			this.OnItemsReceived(answer);
		}));
		garageSlotsRequest.Execute();
		GetUploadLimitsRequest uploadLimitsRequest = this.RequestFactory.Create<GetUploadLimitsRequest>();
		uploadLimitsRequest.SetAnswer(new ServiceAnswer<UintRange>(delegate(UintRange answer)
		{
			this.OnUploadLimitsReceived(answer);
		}));
		uploadLimitsRequest.Execute();
		ColorPaletteRequest2 colorPaletteRequest = this.RequestFactory.Create<ColorPaletteRequest2>();
		colorPaletteRequest.SetAnswer(new ServiceAnswer<ColorPaletteData>(delegate(ColorPaletteData answer)
		{
			this.OnColorPaletteReceived(answer);
		}));
		colorPaletteRequest.Execute();
		// A robot removed from the shop lowers the upload count, so its slot frees up again without
		// a new limits request.
		this.TaskScheduler.AddRobotRemovedListener(new Action(this.DecrementUploadCount));
	}

	/// <summary>
	/// The trigger handler tests its conditions in a fixed order and shows the message of the first
	/// that fails: a nonzero crf id, the upload limit, then the two eligibility reasons. Only when
	/// all pass does it subscribe to wallet changes and refresh the balance, so pricing happens in
	/// OnWalletChanged with that balance.
	/// </summary>
	public void BindTriggerUploadView(Mothership.TriggerUploadView view)
	{
		this.m_triggerUploadView = view;
		this.m_triggerUploadView.OnTriggerUploadRequestedEvent += delegate
		{
			bool hasCrfId = this.GarageService.GetCrfId() != 0u;
			if (hasCrfId)
			{
				this.m_triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700063759)));
			}
			else
			{
				// With a count of 3 and a max of 3 this is false, and the limit message is shown.
				bool belowLimit = this.m_uploadCount < this.m_maxUploadCount;
				if (!belowLimit)
				{
					this.m_triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700063777)));
				}
				else
				{
					ErrorDialogController.ErrorKind blockingReason = this.UploadEligibility.GetBlockingReason();
					if (blockingReason == ErrorDialogController.ErrorKind.LeagueBadge)
					{
						this.m_triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700063963)));
					}
					else
					{
						bool isOpen = blockingReason == ErrorDialogController.ErrorKind.Blocked;
						if (isOpen)
						{
							this.m_triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700063986)));
						}
						else
						{
							// The listener is added before the refresh so that a change raised by
							// the refresh reaches OnWalletChanged.
							this.Wallet.AddWalletChangedListener(new Action<uint, uint>(this.OnWalletChanged));
							this.Wallet.RefreshBalance();
						}
					}
				}
			}
		};
	}

	/// <summary>
	/// During a camera move the thumbnail is re-rendered with the final flag false; when the move
	/// stops, one more render passes true.
	/// </summary>
	public void BindRobotSubmissionView(Mothership.RobotSubmissionView view)
	{
		this.m_robotSubmissionView = view;
		this.m_robotSubmissionView.OnUploadConfirmedEvent += new Action<string, string>(this.OnUploadConfirmed);
		this.m_robotSubmissionView.CameraTransformationUpdated += new Action(this.OnCameraTransformationUpdated);
		this.m_robotSubmissionView.CameraTransformationUpdateStopped += delegate
		{
			this.RefreshThumbnail(false);
		};
	}

	public void BindThumbnailCreator(Mothership.Garage.Thumbnail.ThumbnailCreator creator)
	{
		this.m_thumbnailCreator = creator;
	}

	private void OnItemsReceived(ItemListHolder answer)
	{
		this.m_priceTiers = answer.Items;
	}

	/// <summary>
	/// Min becomes the current upload count rather than a lower bound: for Min 2 and Max 5, three
	/// more uploads are allowed.
	/// </summary>
	private void OnUploadLimitsReceived(UintRange answer)
	{
		this.m_uploadCount = answer.Min;
		this.m_maxUploadCount = answer.Max;
	}

	private void OnColorPaletteReceived(ColorPaletteData palette)
	{
		this.m_colorPalette = palette;
	}

	private void ShowTriggerUploadView()
	{
		this.m_triggerUploadView.SetActive(true);
	}

	private void ShowUploadError(string message)
	{
		this.m_triggerUploadView.ShowUploadError(message);
	}

	/// <summary>
	/// Runs on every wallet change while subscribed. Until both the tiers and the palette have
	/// arrived it does nothing and stays subscribed, so a later change tries again. The first
	/// argument is compared with the computed price; the second is not used.
	/// </summary>
	private void OnWalletChanged(uint balance, uint otherBalance)
	{
		bool isReady = this.m_priceTiers != null && this.m_colorPalette != null;
		if (isReady)
		{
			this.Wallet.RemoveWalletChangedListener(new Action<uint, uint>(this.OnWalletChanged));
			// A fresh texture is allocated on each pass and rendered with the final flag true
			// before the submission view receives it.
			this.m_thumbnail = this.m_thumbnailCreator.AllocateNewThumbnail();
			this.m_thumbnailCreator.RenderThumbnail(ThumbnailCreator.Positioning.CopyGameCameraTransformation, true);
			// Tiers are checked in list order and the first whose base damage is at least the
			// ranking wins. For ranking 150 and bases 100, 200, 300, the 200 tier is chosen, so
			// the result depends on the list being ascending.
			uint ranking = (uint)this.GarageService.GetRobotRanking();
			DamageCalculator priceTier = null;
			for (int i = 0; i < this.m_priceTiers.Count; i++)
			{
				bool fits = ranking <= this.m_priceTiers[i].GetBaseDamage();
				if (fits)
				{
					priceTier = this.m_priceTiers[i];
					break;
				}
			}
			// A ranking above every tier leaves no tier. The error is logged and no submission
			// view is shown, even though the listener was already removed and the thumbnail
			// allocated.
			bool noTier = priceTier == null;
			if (noTier)
			{
				Utility.Console.LogError("Unable to get answer for license count!");
			}
			else
			{
				uint premiumHardCost = 0u;
				uint softCost = 0u;
				uint hardCost = 0u;
				bool usesPremiumColor = false;
				MachineModel machineModel = this.MachineModelProvider.GetMachineModel();
				// One cube whose subkind maps to a premium palette color is enough to mark the
				// whole robot through |=.
				foreach (OrientationCodec current in machineModel.GetCubes().GetCubes())
				{
					PaletteColor paletteColor = this.m_colorPalette[current.Subkind];
					usesPremiumColor |= paletteColor.isPremium;
				}
				// Each entry maps a cube type to a count; only types still in the depot count,
				// each weighted by its count.
				foreach (KeyValuePair<uint, uint> sunkCube in this.m_garageSlot.sunkCubes)
				{
					bool inDepot = this.CubeDepot.IsCubeInDepot((CubeTypeID)sunkCube.Key, true);
					if (inDepot)
					{
						Balance depotData = this.CubeDepot.GetDepotData((CubeTypeID)sunkCube.Key);
						// A soft price of uint.MaxValue marks a cube sold only for hard currency,
						// and its hard price goes to premiumHardCost instead of hardCost. Four
						// regular cubes at soft 10 and hard 2 add 40 to softCost and 8 to
						// hardCost.
						bool hardOnly = depotData.softCurrency == uint.MaxValue;
						if (hardOnly)
						{
							premiumHardCost += sunkCube.Value * depotData.hardCurrency;
						}
						else
						{
							softCost += sunkCube.Value * depotData.softCurrency;
							hardCost += sunkCube.Value * depotData.hardCurrency;
						}
					}
				}
				// Zero totals are raised to 1, so ComputeUpgradeMultiplier never divides by zero
				// and the tier methods receive 1 instead of 0.
				bool noSoftCost = softCost == 0u;
				if (noSoftCost)
				{
					softCost = 1u;
				}
				bool noHardCost = hardCost == 0u;
				if (noHardCost)
				{
					hardCost = 1u;
				}
				// Only the rate price, built from softCost and the multiplier, is compared with
				// the wallet balance to set canAfford.
				float upgradeMultiplier = this.ComputeUpgradeMultiplier(premiumHardCost, hardCost);
				uint stadyCubePriceHard = priceTier.ComputeRateDamage(softCost, upgradeMultiplier);
				uint weightedStadyCostHard = priceTier.ComputeFinalDamage(softCost);
				uint upgradeCost = priceTier.ComputeFinalDamageWithBonus(hardCost, premiumHardCost);
				bool canAfford = stadyCubePriceHard <= balance;
				bool hasUpgrades = premiumHardCost != 0u;
				// All three prices come from the same tier; the view receives them together with
				// the affordability, upgrade and premium-color flags.
				this.m_robotSubmissionView.Show(this.GarageService.GetSlotName(), this.m_thumbnail, upgradeCost, weightedStadyCostHard, stadyCubePriceHard, canAfford, hasUpgrades, usesPremiumColor);
			}
		}
	}

	/// <summary>
	/// Returns 1 when there is no premium cost, otherwise (premium + base) / base. Premium 30 and
	/// base 10 give 40 / 10 = 4. The caller raises base to at least 1, so the division is defined.
	/// </summary>
	private float ComputeUpgradeMultiplier(uint premiumCost, uint baseCost)
	{
		bool noPremium = premiumCost == 0u;
		float result;
		if (noPremium)
		{
			result = 1f;
		}
		else
		{
			uint total = premiumCost + baseCost;
			float multiplier = (float)total / baseCost;
			result = multiplier;
		}
		return result;
	}

	/// <summary>
	/// Shows the loading state, then publishes the current slot, name, description and thumbnail.
	/// Both callbacks end the loading state. Only a true answer counts toward the limit, and a
	/// false answer opens a generic error window instead of the standard one used on failure. The
	/// balance refresh after an answer does not reprice, because OnWalletChanged was unsubscribed
	/// before the submission view appeared.
	/// </summary>
	private void OnUploadConfirmed(string robotName, string robotDescription)
	{
		this.LoadingPresenter.NotifyLoading();
		ItemRecord data = new ItemRecord(this.GarageService.GetCurrentSlot(), robotName, robotDescription, this.m_thumbnail);
		ILevelDataReceiver publishService = this.RequestFactory.Create<ILevelDataReceiver, ItemRecord>(data);
		publishService.SetAnswer(new ServiceAnswer<bool>(delegate(bool succeeded)
		{
			if (succeeded)
			{
				this.m_uploadCount += 1u;
			}
			else
			{
				string title = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700098106));
				string description = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700065637));
				string detailedDescription = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459));
				ErrorWindow.ShowErrorWindow(new GenericErrorData(title, description, detailedDescription, null), null, true);
			}
			this.LoadingPresenter.NotifyLoadingDone();
			this.Wallet.RefreshBalance();
		}, delegate(ServiceBehaviour behaviour)
		{
			this.OnPublishFailed(behaviour);
		}));
		publishService.Execute();
	}

	/// <summary>
	/// Renders from the game camera, then passes m_thumbnail to the view again so it shows the new
	/// render.
	/// </summary>
	private void RefreshThumbnail(bool isUpdating)
	{
		bool finalRender = !isUpdating;
		this.m_thumbnailCreator.RenderThumbnail(ThumbnailCreator.Positioning.CopyGameCameraTransformation, finalRender);
		this.m_robotSubmissionView.UpdateThumbnail(this.m_thumbnail);
	}

	private void OnPublishFailed(ServiceBehaviour behaviour)
	{
		this.LoadingPresenter.NotifyLoadingDone();
		ErrorWindow.ShowStandardErrorWindow(behaviour);
	}

	private void DecrementUploadCount()
	{
		// The count is a uint, so it is only decremented while it is above zero.
		if (this.m_uploadCount > 0u)
		{
			this.m_uploadCount -= 1u;
		}
	}

	/// <summary>
	/// Besides storing the slot for pricing, each update shows the trigger view again, like the
	/// slot-change and opening listeners.
	/// </summary>
	private void OnGarageSlotUpdated(GarageSlotDependency garageSlot)
	{
		this.m_garageSlot = garageSlot;
		this.ShowTriggerUploadView();
	}

	private void OnCameraTransformationUpdated()
	{
		this.RefreshThumbnail(true);
	}
}

/// <summary>
/// Takes award parameters through Inject or SetParameters and, on Execute, sends an award request
/// only when the calculator succeeds with a positive amount. One LevelData is built in the
/// constructor and reconfigured before every send, so an instance reuses a single request object.
/// </summary>
internal sealed class AwardClockCyclesCommand2 : IInjectableCommandWithStruct<CellEntry>, ICommand
{

	private readonly LevelData m_requestData;

	private int m_teamId;

	private int m_cubeTypeId;

	private CellKind m_cubeCategory;

	private uint m_amount;

	private NetworkSender m_networkSender;

	private AbilityService m_clockCycleCalculator;

	[Inject]
	public NetworkSender EventDispatcher
	{
		private get
		{
			return this.m_networkSender;
		}
		set
		{
			this.m_networkSender = value;
		}
	}

	[Inject]
	public AbilityService ClockCycleCalculator
	{
		private get
		{
			return this.m_clockCycleCalculator;
		}
		set
		{
			this.m_clockCycleCalculator = value;
		}
	}

	public void Execute()
	{
		float clockCycles;
		// A failed calculation and a result of zero or less both skip the send.
		bool shouldAward = this.ClockCycleCalculator.TryCalculateClockCycles(this.m_teamId, this.m_cubeTypeId, this.m_cubeCategory, this.m_amount, out clockCycles) && clockCycles > 0f;
		if (shouldAward)
		{
			this.m_requestData.Configure(this.m_teamId, clockCycles, this.m_cubeCategory);
			this.EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.AwardClockCyclesRequest, this.m_requestData);
		}
	}

	/// <summary>
	/// Column, Row, Flags and Kind become team, cube type, amount and category; returning this lets
	/// a caller chain Execute.
	/// </summary>
	public ICommand Inject(ref CellEntry value)
	{
		this.m_teamId = value.Column;
		this.m_cubeTypeId = value.Row;
		this.m_amount = value.Flags;
		this.m_cubeCategory = value.Kind;
		return this;
	}

	public void SetParameters(int teamId, int cubeTypeId, uint amount, CellKind cubeCategory)
	{
		this.m_teamId = teamId;
		this.m_cubeTypeId = cubeTypeId;
		this.m_amount = amount;
		this.m_cubeCategory = cubeCategory;
	}

	public AwardClockCyclesCommand2()
	{
		// These initial values never go out as they are, because Execute calls Configure before
		// each send.
		this.m_requestData = new LevelData(-1, 0f);
	}
}

/// <summary>
/// Works on the by-ref, pointer and array wrappers of a Type: strips them, records them as a stack,
/// reads trailing &amp; and * from a name, and rebuilds them onto a type.
/// </summary>
internal static class TypeSignatureHelper
{
	/// <summary>
	/// Peels every wrapper recursively: int[]*&amp; becomes int[]*, then int[], then int. A type
	/// with no wrapper is returned as it is.
	/// </summary>
	public static Type GetUnderlyingType(Type type)
	{
		Type result;
		if (type.IsByRef)
		{
			result = TypeSignatureHelper.GetUnderlyingType(type.GetElementType());
		}
		else
		{
			if (type.IsArray)
			{
				result = TypeSignatureHelper.GetUnderlyingType(type.GetElementType());
			}
			else
			{
				if (type.IsPointer)
				{
					result = TypeSignatureHelper.GetUnderlyingType(type.GetElementType());
				}
				else
				{
					result = type;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Removes at most one layer, and only a by-ref or pointer one: int*&amp; becomes int*, while
	/// int[] comes back unchanged.
	/// </summary>
	public static Type StripElementType(Type type)
	{
		bool hasNonArrayElement = type.HasElementType && !type.IsArray;
		if (hasNonArrayElement)
		{
			type = type.GetElementType();
		}
		return type;
	}

	/// <summary>
	/// Walks from the outermost wrapper inward and pushes one slot per layer, so the innermost
	/// wrapper ends on top. For int[,]&amp; it pushes ByRef, then Array with Index 2, and stops at
	/// int.
	/// </summary>
	public static ValueStack<TargetSlot> GetModifierChain(Type type)
	{
		ValueStack<TargetSlot> modifiers = new ValueStack<TargetSlot>();
		Type current = type;
		while (true)
		{
			if (current.IsArray)
			{
				modifiers.Push(new TargetSlot
				{
					Target = TargetInfo.Array,
					Index = current.GetArrayRank()
				});
			}
			else if (current.IsByRef)
			{
				modifiers.Push(new TargetSlot
				{
					Target = TargetInfo.ByRef
				});
			}
			else
			{
				if (!current.IsPointer)
				{
					break;
				}
				modifiers.Push(new TargetSlot
				{
					Target = TargetInfo.Pointer
				});
			}
			current = current.GetElementType();
		}
		return modifiers;
	}

	/// <summary>
	/// Reads &amp; and * from the end of the name inward, pushing the outermost first as
	/// GetModifierChain does; "Foo*&amp;" pushes ByRef, then Pointer. Any other last character,
	/// such as an array bracket, ends the loop.
	/// </summary>
	public static ValueStack<TargetSlot> ParseModifierChain(string typeName)
	{
		string text = typeName;
		ValueStack<TargetSlot> modifiers = new ValueStack<TargetSlot>();
		while (true)
		{
			if (text.EndsWith("&", StringComparison.Ordinal))
			{
				modifiers.Push(new TargetSlot
				{
					Target = TargetInfo.ByRef
				});
				text = text.Substring(0, text.Length - 1);
			}
			else if (text.EndsWith("*", StringComparison.Ordinal))
			{
				modifiers.Push(new TargetSlot
				{
					Target = TargetInfo.Pointer
				});
				text = text.Substring(0, text.Length - 1);
			}
			else
			{
				break;
			}
		}
		return modifiers;
	}

	/// <summary>
	/// Pops the innermost slot first and wraps outward, reversing the push order of the two chain
	/// builders. The GetModifierChain stack of int[,]&amp; applied to int rebuilds int[,]&amp;. The
	/// stack is empty afterwards.
	/// </summary>
	public static Type ApplyModifiers(Type type, ValueStack<TargetSlot> modifiers)
	{
		Type result = type;
		while (modifiers.Count > 0)
		{
			TargetSlot modifier = modifiers.Pop();
			switch (modifier.Target)
			{
			case TargetInfo.ByRef:
				result = result.MakeByRefType();
				break;
			case TargetInfo.Array:
				// Rank 1 uses the parameterless MakeArrayType, because MakeArrayType(1) yields a
				// rank-one multidimensional array type that is not equal to a plain vector such as
				// int[].
				if (modifier.Index == 1)
				{
					result = result.MakeArrayType();
				}
				else
				{
					result = result.MakeArrayType(modifier.Index);
				}
				break;
			case TargetInfo.Pointer:
				result = result.MakePointerType();
				break;
			}
		}
		return result;
	}
}

/// <summary>
/// Holds values only; the two overrides hand back the stored handle and the array itself, not a
/// copy.
/// </summary>
internal sealed class ConfigKeys : AnalyticsKeys
{

	public static readonly string StringKey01 = "ANDROID";

	public static readonly string StringKey02 = "IOS";

	public static readonly string StringKey03 = "AMAZON";

	public static readonly string StringKey04 = "TVOS";

	public static readonly string StringKey05 = "ENABLE_PING_ACTION";

	public static readonly string StringKey06 = "ENABLE_SUPER_COMBAT";

	public static readonly string StringKey07 = "ENABLE_WEAPON_TOGGLE_ACTION";

	public static readonly string StringKey08 = "ENABLE_UPGRADE_CUBES_ACTION";

	public static readonly string StringKey09 = "ENABLE_BUILD_MODE_ACTION";

	public static readonly string StringKey10 = "ENABLE_WALK_ACTION";

	public static readonly string StringKey11 = "ENABLE_PEEK_ACTION";

	public static readonly string StringKey12 = "ENABLE_TUTORIAL_INPUT_MODE";

	public static readonly string StringKey13 = "ENABLE_JOYSTICK_INPUT";

	public static readonly uint DefaultLimit = 80u;

	private string[] m_localizedKeys;

	private IntPtr m_nativeHandle;

	public override IntPtr NativeHandle()
	{
		return this.m_nativeHandle;
	}

	public override string[] LocalizedKeys()
	{
		return this.m_localizedKeys;
	}
}

/// <summary>
/// The anchor vector holds the collider's bounds size rotated by its transform, with each axis made
/// non-negative. The target vector holds the collider's offset from the cube transform found among
/// its parents.
/// </summary>
internal sealed class ColliderBounds : IViewPositions
{

	private Vector3 m_anchorPosition;

	private Vector3 m_targetPosition;

	public Vector3 GetAnchorPosition()
	{
		return this.m_anchorPosition;
	}

	private void SetAnchorPosition(Vector3 position)
	{
		this.m_anchorPosition = position;
	}

	public Vector3 GetTargetPosition()
	{
		return this.m_targetPosition;
	}

	private void SetTargetPosition(Vector3 position)
	{
		this.m_targetPosition = position;
	}

	public ColliderBounds(Collider collider)
	{
		Transform component = collider.GetComponent<Transform>();
		Transform transform = GameObjectUtils.GetCubeTransformInParents(component);
		Vector3 vector = Vector3.zero;
		vector = component.rotation * collider.bounds.size;
		// Rotation can make components negative: a 90 degree turn about Y maps size (2,1,4) to
		// (4,1,-2). Taking absolute values keeps every extent positive.
		for (int i = 0; i < 3; i++)
		{
			vector[i] = Mathf.Abs(vector[i]);
		}
		this.SetAnchorPosition(vector);
		this.SetTargetPosition(component.position - transform.position);
	}
}

/// <summary>
/// Plays a voice alert when the subscribed fusion-tower event fires for a tower in the player's
/// group, at most once every 10 seconds per alert event.
/// </summary>
internal sealed class TowerUnderAttackAudio : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{

	private EntityEventHub m_frameworkEvents;

	private TargetRegistry m_towerOwnership;

	private CommandFactory2 m_commandBuilder;

	/// <summary>
	/// Last play time per alert event, in Time.time seconds; PlayAlert reads it with the indexer,
	/// so an event needs an entry before it can play.
	/// </summary>
	private Dictionary<AudioFabricGameEvents, float> m_lastAlertTimes = new Dictionary<AudioFabricGameEvents, float>();

	[Inject]
	public EntityEventHub FrameworkEvents
	{
		private get
		{
			return this.m_frameworkEvents;
		}
		set
		{
			this.m_frameworkEvents = value;
		}
	}

	[Inject]
	public TargetRegistry TowerOwnership
	{
		private get
		{
			return this.m_towerOwnership;
		}
		set
		{
			this.m_towerOwnership = value;
		}
	}

	[Inject]
	public CommandFactory2 CommandBuilder
	{
		private get
		{
			return this.m_commandBuilder;
		}
		set
		{
			this.m_commandBuilder = value;
		}
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Seeding with 0 means each seeded event's first alert plays as soon as Time.time passes
		// 10 seconds.
		for (int i = 0; i < 3; i++)
		{
			this.m_lastAlertTimes[this.GetUnderAttackEvent(i)] = 0f;
		}
		this.FrameworkEvents.SubscribeFusionTowerAddedPlain(new Action<int, int, FasterList<Cube>>(this.OnTowerCubesChanged));
	}

	private void OnTowerCubesChanged(int machineId, int towerIndex, FasterList<Cube> cubes)
	{
		bool isOwnTower = this.TowerOwnership.IsSameGroupAsPlayer(TargetType.FusionTower, towerIndex);
		if (isOwnTower)
		{
			AudioFabricGameEvents alertEvent = this.GetUnderAttackEvent(towerIndex);
			this.PlayAlert(alertEvent);
		}
	}

	/// <summary>
	/// A lane that matches no case falls back to the top-lane event.
	/// </summary>
	private AudioFabricGameEvents GetUnderAttackEvent(int lane)
	{
		AudioFabricGameEvents result = AudioFabricGameEvents.TFTUnderAttackVO;
		switch ((LayerPosition)lane)
		{
		case LayerPosition.top:
			result = AudioFabricGameEvents.TFTUnderAttackVO;
			break;
		case LayerPosition.mid:
			result = AudioFabricGameEvents.MFTUnderAttackVO;
			break;
		case LayerPosition.bot:
			result = AudioFabricGameEvents.BFTUnderAttackVO;
			break;
		}
		return result;
	}

	private void PlayAlert(AudioFabricGameEvents alertEvent)
	{
		// If the last play was at 12.0 s, a call at 20.0 s is skipped because only 8 s have
		// passed. A call at 22.5 s plays and becomes the new reference.
		float sinceLast = Time.time - this.m_lastAlertTimes[alertEvent];
		bool cooledDown = sinceLast > 10f;
		if (cooledDown)
		{
			this.m_lastAlertTimes[alertEvent] = Time.time;
			this.CommandBuilder.Build<ServerStringCommand>().Inject(AudioFabricEvent.StringEvents[(int)alertEvent]).Execute();
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate for the same method on this instance compares equal to the one subscribed
		// at initialization.
		this.FrameworkEvents.UnsubscribeFusionTowerAddedPlain(new Action<int, int, FasterList<Cube>>(this.OnTowerCubesChanged));
	}
}

/// <summary>
/// Listeners start as an empty delegate, so RaisePing never invokes null even when nothing was
/// added. Add and remove lock on the instance; RaisePing reads the field without locking and
/// invokes whichever list it sees.
/// </summary>
internal sealed class PingEventBus
{

	private Action<Vector3, PingType, int> m_pingListeners = delegate(Vector3 position, PingType pingType, int playerId)
	{
	};

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPingListener(Action<Vector3, PingType, int> listener)
	{
		this.m_pingListeners += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePingListener(Action<Vector3, PingType, int> listener)
	{
		this.m_pingListeners -= listener;
	}

	public void RaisePing(Vector3 position, PingType pingType, int playerId)
	{
		this.m_pingListeners(position, pingType, playerId);
	}
}

/// <summary>
/// Each list accepts additions until its notification runs and is then set to null, so each
/// notification is one-shot and later additions throw. Listeners are held weakly, and collected
/// ones are skipped.
/// </summary>
internal sealed class ContextNotifier : IContextNotifer
{

	private List<Svelto.DataStructures.WeakReference<IWaitForFrameworkDestruction>> m_destructionListeners;

	private List<Svelto.DataStructures.WeakReference<IWaitForFrameworkInitialization>> m_initializationListeners;

	public void AddFrameworkDestructionListener(IWaitForFrameworkDestruction listener)
	{
		bool isOpen = this.m_destructionListeners != null;
		if (isOpen)
		{
			this.m_destructionListeners.Add(new Svelto.DataStructures.WeakReference<IWaitForFrameworkDestruction>(listener));
		}
		else
		{
			throw new Exception("AddFrameworkDestructionListener failed cause of lifetime" + listener.GetType());
		}
	}

	public void AddFrameworkInitializationListener(IWaitForFrameworkInitialization listener)
	{
		bool isOpen = this.m_initializationListeners != null;
		if (isOpen)
		{
			this.m_initializationListeners.Add(new Svelto.DataStructures.WeakReference<IWaitForFrameworkInitialization>(listener));
		}
		else
		{
			throw new Exception("AddFrameworkInitializationListener failed cause of lifetime" + listener.GetType());
		}
	}

	public void NotifyFrameworkDeinitialized()
	{
		// Iterates from the end, so listeners are notified in reverse order of registration. An
		// exception from a listener is rethrown, which ends the loop before the list is cleared.
		for (int i = this.m_destructionListeners.Count - 1; i >= 0; i--)
		{
			try
			{
				Svelto.DataStructures.WeakReference<IWaitForFrameworkDestruction> weakReference = this.m_destructionListeners[i];
				if (weakReference.IsAlive)
				{
					weakReference.Target.OnFrameworkDestroyed();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		this.m_destructionListeners = null;
	}

	public void NotifyFrameworkInitialized()
	{
		for (int i = this.m_initializationListeners.Count - 1; i >= 0; i--)
		{
			try
			{
				Svelto.DataStructures.WeakReference<IWaitForFrameworkInitialization> weakReference = this.m_initializationListeners[i];
				if (weakReference.IsAlive)
				{
					weakReference.Target.OnFrameworkInitialized();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		this.m_initializationListeners = null;
	}

	public ContextNotifier()
	{
		this.m_initializationListeners = new List<Svelto.DataStructures.WeakReference<IWaitForFrameworkInitialization>>();
		this.m_destructionListeners = new List<Svelto.DataStructures.WeakReference<IWaitForFrameworkDestruction>>();
	}
}

/// <summary>
/// Records edges between bounds groups, keyed by the unordered id pair, then takes them from a
/// red-black tree in minimum-key order to build BoundsNodes. Build returns the single root, or a
/// null root when there is not exactly one. Every edge must be added before Build, which consumes
/// the tree and nulls the edge map.
/// </summary>
internal sealed class GraphBuilder
{

	private LeftLeaningKeyedRedBlackTree<PriorityEntry> m_entries;

	private Dictionary<int, ColliderBoundsGroup> m_groups;

	private CubeBoundsHolder m_boundsHolder;

	private Dictionary<long, PriorityEntry> m_edges;

	private GameConfigService m_config;

	public GraphBuilder(GameConfigService config)
	{
		this.m_entries = new LeftLeaningKeyedRedBlackTree<PriorityEntry>();
		this.m_groups = new Dictionary<int, ColliderBoundsGroup>();
		this.m_edges = new Dictionary<long, PriorityEntry>();
		this.m_config = config;
		this.m_boundsHolder = new CubeBoundsHolder();
	}

	/// <summary>
	/// Puts the larger id in the high 32 bits, so (3, 7) and (7, 3) both give 7 &lt;&lt; 32 | 3.
	/// </summary>
	private long MakeEdgeKey(int firstId, int secondId)
	{
		long high = (long)firstId;
		long low = (long)secondId;
		bool swap = firstId < secondId;
		if (swap)
		{
			high = (long)secondId;
			low = (long)firstId;
		}
		return high << 32 | low;
	}

	/// <summary>
	/// A repeated pair, in either order, is ignored. A group is built from its parts only when its
	/// id first appears, so later parts arrays for a known id are not used. Each new group enlarges
	/// the shared bounds before the entry that uses them is created.
	/// </summary>
	public void AddEdge(int firstId, ModelBoundsInfo[] firstParts, int secondId, ModelBoundsInfo[] secondParts)
	{
		long key = this.MakeEdgeKey(firstId, secondId);
		bool isNewEdge = !this.m_edges.ContainsKey(key);
		if (isNewEdge)
		{
			ColliderBoundsGroup firstGroup;
			bool missingFirst = !this.m_groups.TryGetValue(firstId, out firstGroup);
			if (missingFirst)
			{
				firstGroup = new ColliderBoundsGroup(firstParts);
				this.m_boundsHolder.cubeBounds.Encapsulate(firstGroup.GetBounds());
				this.m_groups[firstId] = firstGroup;
			}
			ColliderBoundsGroup secondGroup;
			bool missingSecond = !this.m_groups.TryGetValue(secondId, out secondGroup);
			if (missingSecond)
			{
				secondGroup = new ColliderBoundsGroup(secondParts);
				this.m_boundsHolder.cubeBounds.Encapsulate(secondGroup.GetBounds());
				this.m_groups[secondId] = secondGroup;
			}
			PriorityEntry entry = new PriorityEntry(firstGroup, secondGroup, this.m_boundsHolder);
			this.m_edges[key] = entry;
			this.m_entries.Add(entry);
			firstGroup.AddItem(entry);
			secondGroup.AddItem(entry);
		}
	}

	/// <summary>
	/// Each pass pops the minimum entry and builds a node whose callbacks can put entries back or
	/// remove others. The loop therefore ends only when those callbacks leave the tree empty. Nodes
	/// that report no children are gathered into roots.
	/// </summary>
	private void CollectRoots(List<IHierarchyNode> roots)
	{
		this.m_edges = null;
		while (this.m_entries.Count > 0)
		{
			PriorityEntry minimumKey = this.m_entries.MinimumKey;
			this.m_entries.Remove(minimumKey);
			BoundsNode node = new BoundsNode(minimumKey, delegate(PriorityEntry entry)
			{
				this.m_entries.Add(entry);
			}, new Action<PriorityEntry>(this.RemoveEntry));
			bool isRoot = node.GetChildren().Count == 0;
			if (isRoot)
			{
				roots.Add(node);
			}
		}
	}

	public PhysicsColliderCache Build()
	{
		List<IHierarchyNode> roots = new List<IHierarchyNode>();
		this.CollectRoots(roots);
		IHierarchyNode root;
		// Only exactly one collected node becomes the root; none or several give null. The groups
		// map is passed on in either case.
		bool singleRoot = roots.Count == 1;
		if (singleRoot)
		{
			IHierarchyNode hierarchyNode = roots[0];
			root = hierarchyNode;
		}
		else
		{
			root = null;
		}
		return new PhysicsColliderCache(root, this.m_groups, this.m_config);
	}

	/// <summary>
	/// Given to each node as its removal callback; removing an entry that is not in the tree throws
	/// instead of being ignored.
	/// </summary>
	private void RemoveEntry(PriorityEntry entry)
	{
		bool removed = this.m_entries.Remove(entry);
		if (!removed)
		{
			throw new Exception("Remove node shouldn't fail!");
		}
	}
}
