/*
 * Presents the community robot shop: it pages search results from a service into one list,
 * previews, buys and moderates the selected robot, and claims shop earnings.
 * OnDependenciesInjected must run first, because it subscribes to the shared event hub, requests
 * the tier list and builds the request gate. Both Bind methods must then run before any view event
 * fires. m_items, m_addedIndices and m_selectedIndex are shared by every handler.
 * InitPreviewParames clears them together, and each search answer appends to them, skipping ids
 * already seen.
 */
using System;
using System.Collections.Generic;
using Mothership;
using UnityEngine;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Wintellect.PowerCollections;

internal sealed class RobotShopCommunityPresenter : BaseCubeComponent, IDependencyAware, IInputComponent, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Tier index counted from 1. OnTierDataLoaded subtracts one and clamps the result to pick an
	/// entry of the power-to-weight table.
	/// </summary>
	public int TierLevel = 10;

	/// <summary>
	/// Set when a page comes back with fewer than 100 entries. Its negation tells the list view
	/// whether to offer more results.
	/// </summary>
	private bool m_isFullyLoaded;

	/// <summary>
	/// Index into m_items of the robot being previewed. The navigation, purchase, removal and
	/// report handlers all read it.
	/// </summary>
	private uint m_selectedIndex;

	/// <summary>
	/// Starts at 0 and changes only through OnPlayerLevelChanged. Items initialised before the
	/// first level event are compared against 0.
	/// </summary>
	private uint m_playerLevel;

	/// <summary>
	/// Upper bound applied to each item's power bonus. It stays at this default until tier data
	/// arrives.
	/// </summary>
	private float m_powerToWeightMax = 300000f;

	/// <summary>
	/// Robot attached through the preview event. Each search answer re-previews it and moves
	/// m_selectedIndex to its position.
	/// </summary>
	private RobotCostInfo m_previewRobot;

	private BigList<RobotCostInfo> m_items;

	/// <summary>
	/// Ids of entries already in m_items, so overlapping pages never add the same listing twice.
	/// </summary>
	private Set<uint> m_addedIndices;

	private RobotShopCommunityListView m_view;

	private RobotShopModelView m_modelView;

	/// <summary>
	/// Filled only by the answer to the tier request sent at injection. InitItem, the view's Init
	/// and the rating filter all read it, so it must arrive before a search is run.
	/// </summary>
	private List<DamageCalculator> m_iconDatas;

	[Inject] internal IServiceRequestFactory ServiceRequests { private get; set; }
	[Inject] internal RobotShopPurchasePresenter PurchaseProcessor { private get; set; }
	[Inject] internal IPlayerLevel PlayerLevels { get; set; }
	[Inject] internal FrameTicker Events { private get; set; }
	[Inject] internal RobotShopLoadingPresenter LoadingPresenter { private get; set; }
	[Inject] internal ThumbnailService Services { private get; set; }
	[Inject] internal IWallet Wallet { private get; set; }
	[Inject] internal ITierData TierDataSource { private get; set; }

	/// <summary>
	/// Search parameters kept across list resets. InitPreviewParames rewrites only the page number
	/// and page size, so the current filters survive a refresh.
	/// </summary>
	private MachineRequestData m_searchState = new MachineRequestData();

	private ServiceRequestGate m_filterViewController;

	void IDependencyAware.OnDependenciesInjected()
	{
		// Every subscription here lives as long as this presenter. A robot change reloads earnings
		// and the list; an item change drops the remembered preview robot.
		PlayerLevels.OnPlayerLevelChanged(OnPlayerLevelChanged);
		Events.OnSuccessfulRobotModification(()=>{   
			HandlePageModification();
		});
		Events.OnItemModification(ClearPreviewRobot);
		// Requests the current selection again with isNewPreview true, which sends the extra
		// Execute2 call before the normal request.
		Events.OnPreviewRefreshRequested(()=>{
			Utility.Console.Log(ResourceStrings.Lookup(-700070955) + m_selectedIndex);
			HandlePreviewItem(m_selectedIndex, true);
		});
		Events.OnPreviewRobotAttached((RobotCostInfo previewRobot)=>{
			m_previewRobot = previewRobot;
			InitItem(previewRobot);
		});
		TierDataSource.RegisterOnTierDataLoaded(OnTierDataLoaded);
		// Sent once, with no failure handler. Until it answers, m_iconDatas is null.
		var requestTiers = ServiceRequests.Create<GetGarageSlotsRequest>();
		requestTiers.SetAnswer(new ServiceAnswer<ItemListHolder>(OnRequestTiers));
		requestTiers.Execute();
		m_filterViewController = new ServiceRequestGate(ServiceRequests);
	}

	public void HandleEditingInput(InputEditingData input)
	{
		// Input is ignored while the list is hidden.
		if(!m_view.gameObject.activeInHierarchy)
		{
			return;
		}

		//detect the quit button being pressed
		if (input[EditingInputAxis.QUIT] != 0 && m_filterViewController.IsBusy())
		{
			// Quitting during a pending search cancels it and clears the loading indicator itself,
			// since the cancelled request will not do that.
			m_filterViewController.Cancel();
			LoadingPresenter.NotifyLoadingDone();
		}
	}

	public void BindCommunityListView(RobotShopCommunityListView view)
	{
		m_view = view;

		m_view.OnRobotPreviewEvent += HandlePreviewItem;
		m_view.OnRobotBuyRPEvent += HandleBuyRP;
		m_view.OnRobotBuyGCEvent += HandleBuyGC;

        m_view.OnSearchParametersUpdatedEvent += OnSearchParametersUpdated;
        // Only the text is stored here. The search reruns when the other parameters change or the
        // list is reset.
        m_view.OnTextSearchStringUpdatedEvent += (InventoryFilterState args) => m_searchState.filterText = args.SearchText;

		m_view.ShowMoreEvent += ShowMore;
		m_view.OnClaimCommunityShopEarningsEvent += HandleClaimCommunityShopEarnings;
	}

	public void BindModelView(RobotShopModelView view)
	{
		m_modelView = view;

		m_modelView.OnCloseRequestedEvent += HandleCloseRequest;

		m_modelView.OnBuyRPRobotRequestedEvent += () => HandleBuyRP(m_selectedIndex);
		m_modelView.OnBuyGCRobotRequestedEvent += () => HandleBuyGC(m_selectedIndex);

		m_modelView.OnDevOnlySetFeaturedRequestedEvent += HandleDevOnlySetFeaturedRequest;
		m_modelView.OnDevOnlyHideFeaturedRequestedEvent += HandleDevOnlyHideFeaturedRequest;
		m_modelView.OnDevOnlyRestoreFeaturedRequestedEvent += () => HandleDevOnlyRestoreFeaturedRequest(m_selectedIndex);

		m_modelView.OnRemovePlayerShopSubmissionRequestedEvent += () =>
		{
			LoadingPresenter.NotifyLoading();

			var submissionId = m_items[(int)m_selectedIndex].GetItemData().GetId();
			var request = ServiceRequests.Create<IRequestBinding, uint>(submissionId);
			request.SetAnswer(new ServiceAnswer<CounterSet>(OnRemovePlayerShopSubmissionServiceSucceeded, OnServiceFailed));
			request.Execute();
		};
		m_modelView.OnReportAbuseRequestedEvent += message =>
		{
			LoadingPresenter.NotifyLoading();

			var reportAbuseArgs = new NamedValue();
			reportAbuseArgs.id = m_items[(int)m_selectedIndex].GetItemData().GetId();
			reportAbuseArgs.label = message;

			var request = ServiceRequests.Create<IRequestAnswerHandler, NamedValue>(reportAbuseArgs);
			request.SetAnswer(new ServiceAnswer<bool>(OnReportAbuseSucceeded, OnReportAbuseFailed));
			request.Execute();
		};
		m_modelView.OnPreviousRobotRequestedEvent += () =>
		{
			int previous;

			// Wraps around: with 5 items, going back from index 0 selects index 4.
			if (m_selectedIndex == 0)
			{
				previous = m_items.Count - 1;
			}
			else
			{
				previous = (int)m_selectedIndex - 1;
			}

			uint previousIndex = (uint)previous;
			HandlePreviewItem(previousIndex);
		};

		m_modelView.OnNextRobotRequestedEvent += HandleNextRobotRequested;
	}

	private void ClearPreviewRobot()
	{
		m_previewRobot = null;
	}

	private void HandlePageModification()
	{
		RefreshEarningsUI();
		InitPreviewParames();
	}

	private void OnServiceFailed(ServiceBehaviour details)
	{
		LoadingPresenter.NotifyLoadingDone();

		// Arguments to pass into the error window data
		var errorTitle = details.errorTitle;
		var errorBody = details.errorBody;
		var mainButtonText = details.mainText;
		var alternativeButtonText = details.alternativeText;
		// The error window's main button runs the service's own main action, but only when the
		// service supplied one.
		var errorAction = new Action(() => // Create a modified main action handler for the error window OK button
		{
			// If the service provided a specific main action that should be taken, use that action
			if (details.MainBehaviour != null)
			{
				details.MainBehaviour();
			}
		});
		var alternativeAction = details.Alternative; // Use the alternative action given in the service exception
		var errorWindowData = new GenericErrorData(
			errorTitle, errorBody, mainButtonText, alternativeButtonText,
			errorAction, alternativeAction);
		// Captures the handler the error data holds after construction, so the replacement below
		// can chain to it after turning loading back on.
		var originalAction = errorWindowData.onOkClicked;
		errorWindowData.onOkClicked = () => // Create a second main action handler for the error window OK button
		{
			LoadingPresenter.NotifyLoading(); // Turn the loading UI back on before following main action

			// Then call the main action that was already given to the error window by default
			originalAction();
		};
		ErrorWindow.ShowErrorWindow(errorWindowData, null, true);
	}

	private void OnRequestTiers(ItemListHolder tiersResponse)
	{
		m_iconDatas = tiersResponse.Items;
	}

	private void InitPreviewParames()
	{
		m_items = new BigList<RobotCostInfo>();
		m_addedIndices = new Set<uint>();
		m_isFullyLoaded = false;
		m_searchState.pageNumber = 1;
		m_searchState.pageSize = 100;

		// Resets the list view with the tier data before the first page is requested.
		m_view.Init(m_iconDatas);
		RefreshRobots();
	}

	private void RefreshEarningsUI ()
	{
		// turn off the earnings button now so a user can't click it until the response has come back
		m_view.earningButton.isEnabled = false;

		var earningsService = ServiceRequests.Create<IStatsListener>();
		earningsService.SetAnswer(new ServiceAnswer<CounterSet>(
			// success
			(CounterSet response)=>
			{
				m_view.LoadEarnings(response);
			},
			// failure - just use default values
			(ServiceBehaviour serviceBehaviour)=>
			{
				// On failure the view still gets an empty CounterSet, so it has values to show,
				// and the standard error window appears.
				var response = new CounterSet();
				m_view.LoadEarnings(response);
				ErrorWindow.ShowStandardErrorWindow(serviceBehaviour);
			}
		));
		earningsService.Execute();
	}


	private void HandleClaimCommunityShopEarnings()
	{
		LoadingPresenter.NotifyLoading();

		var service = ServiceRequests.Create<CollectEarningsRequest>();
		service.SetAnswer(new ServiceAnswer<CounterSet>(
			// success
			(CounterSet response)=>
			{
				LoadingPresenter.NotifyLoadingDone();
				// The popup takes the counters in the order Tertiary, Primary, Quaternary,
				// Secondary. The removal handler uses the same order.
				m_view.ShowCollectedEarningsPopup(
					response.Tertiary,
					response.Primary,
					response.Quaternary,
					response.Secondary);
				RefreshEarningsUI();
				Wallet.RefreshBalance();
			},
			// failure
			OnServiceFailed
		));
		service.Execute();
	}

	private void ShowMore()
	{
		// Moves to the next page and appends it: pages already loaded stay in m_items, and new
		// entries are deduplicated on arrival.
		m_searchState.pageNumber = m_searchState.pageNumber + 1;
        RefreshRobots();
	}

    private void RefreshRobots()
    {
		LoadingPresenter.NotifyLoading();

		// Do the search
		m_filterViewController.Request(m_searchState, OnSearchCommunityShopListingSuccess, OnServiceFailed);
    }

	private void OnSearchCommunityShopListingSuccess(EntryCollection shopListingDTO)
	{
		var listings = shopListingDTO.PendingEntries;
		// Matches the page size of 100 set in InitPreviewParames: a short page means the server
		// has no more results.
		if (listings.Count < 100)
		{
			m_isFullyLoaded = true;
		}
		
		// Just search through all the values and look for new ones
		for(var i = 0; i < listings.Count; i++)
		{
			var item = listings[i];
			if(!m_addedIndices.Contains(item.GetItemData().GetId()))
			{
				InitItem(item);
				m_addedIndices.Add(item.GetItemData().GetId());
				m_items.Add(item);
			}

			// Checked even for entries already present, so the selection follows the preview robot
			// wherever it sits in the merged list.
			if (m_previewRobot != null && item.GetItemData().GetId() == m_previewRobot.GetItemData().GetId())
			{
				m_selectedIndex = (uint)m_items.FindIndex(x => x.GetItemData().GetId() == item.GetItemData().GetId());
			}
		}

		// The second argument asks the view to keep offering more results until a short page has
		// arrived.
		m_view.DisplayItems(m_items, !m_isFullyLoaded);

		LoadingPresenter.NotifyLoadingDone();

		if (m_previewRobot != null)
		{
			// Previews the remembered robot with isNewPreview false once the list has been
			// redrawn.
			HandlePreviewItem(m_previewRobot, false);
		}
	}

	private void InitItem(RobotCostInfo item)
	{
		item.GetItemData().ResolveGroup(m_iconDatas);
		// Check to see if this item was created by the current player
		item.IsOwnedByViewer = item.GetItemData().GetCode().Equals(ServiceLocator.GetInstance().GetUserName());
		// True when the listing's level is at or below the player's level. Because m_playerLevel
		// starts at 0, only level-0 listings pass before the first level event.
		item.IsPremiumUnderdog = item.GetItemData().GetLevel() <= m_playerLevel;
		item.GetItemData().PowerBonus = CalculateTotalPowerBonus(item.GetItemData().PowerBonus);
	}

	private void OnTierDataLoaded(List<float> powerToWeightMaxes, List<uint> tierRatings, List<string> iconKeys)
	{
		// With TierLevel 10 and four table entries, the index is Clamp(9, 0, 3) = 3, the last
		// entry.
		var stratingCluster = Mathf.Clamp(TierLevel - 1, 0, powerToWeightMaxes.Count - 1);
		m_powerToWeightMax = powerToWeightMaxes[stratingCluster];
	}

	private uint CalculateTotalPowerBonus (uint powerBonusPercent)
	{
		// Clamps into the range 0 to m_powerToWeightMax and casts back. With the default bound, a
		// bonus of 500000 becomes 300000.
		return (uint)Mathf.Clamp(powerBonusPercent, 0, m_powerToWeightMax);
	}

	private void UpdateThumbnailForRobot(RobotCostInfo item, Texture2D newThumbnail)
    {
		if(item != null)
		{
			item.SetThumbnail(newThumbnail);
		}
    }

	/// <summary>
	/// Used by navigation and list clicks, which always pass isNewPreview false.
	/// </summary>
	private void HandlePreviewItem(uint selectedIndex)
	{
		m_selectedIndex = selectedIndex;
		HandlePreviewItem(m_items[(int)m_selectedIndex], false);
	}

	private void HandlePreviewItem(uint selectedIndex, bool isNewPreview)
	{
		m_selectedIndex = selectedIndex;
		HandlePreviewItem(m_items[(int)m_selectedIndex], isNewPreview);
	}

	private void HandlePreviewItem(RobotCostInfo item, bool isNewPreview)
	{
		LoadingPresenter.NotifyLoading();
		var request = ServiceRequests.Create<IUintServiceRequest, uint>(item.GetItemData().GetId());
		// Execute2 runs before the answer is set. The Execute below then fetches the robot data,
		// which goes to HandlePreviewData.
		if (isNewPreview)
		{
			request.Execute2();
		}
		request.SetAnswer(new ServiceAnswer<SerializedDataPair>((SerializedDataPair getResponse)=>{
			HandlePreviewData(item, getResponse);
		}, OnServiceFailed));
		request.Execute();
	}

	private void HandleBuyRP(uint selectedIndex)
	{
		var item = m_items[(int)selectedIndex];
		// A default DateTime is passed. Both purchase handlers read the item at the given index
		// and give the transaction to the purchase presenter.
		var transaction = new RobotShopTransaction(RobotShopTransactionType.RPPurchase, item.GetItemData(), default(DateTime));
		PurchaseProcessor.StartTransaction(transaction);
	}

	private void HandleBuyGC(uint selectedIndex)
	{
		var item = m_items[(int)selectedIndex];
		var transaction = new RobotShopTransaction(RobotShopTransactionType.GCPurchase, item.GetItemData(), default(DateTime));
		PurchaseProcessor.StartTransaction(transaction);

	}

	private void HandleDevOnlySetFeaturedRequest()
	{
		HandleDevOnlySetFeaturedRequest(m_selectedIndex);
	}

	private void HandleDevOnlySetFeaturedRequest(uint selectedIndex)
	{
		LoadingPresenter.NotifyLoading();
		var currentPreviewedRobot = m_items[(int)m_selectedIndex];
		var submission = currentPreviewedRobot.GetItemData();

		var request = ServiceRequests.Create<SetFeaturedRequest, uint>(submission.GetId());
		request.SetAnswer(new ServiceAnswer<bool>(HandleDevOnlyCommunityShopTabSuccess, HandleDevOnlyCommunityShopTabFailure));
		request.Execute();
	}

	private void HandleDevOnlyHideFeaturedRequest()
	{
		HandleDevOnlyHideFeaturedRequest(m_selectedIndex);
	}
	
	private void HandleDevOnlyHideFeaturedRequest(uint selectedIndex)
	{
		LoadingPresenter.NotifyLoading();
		var currentPreviewedRobot = m_items[(int)m_selectedIndex];
		var submission = currentPreviewedRobot.GetItemData();
		
		var request = ServiceRequests.Create<HideFeaturedRequest, uint>(submission.GetId());
		request.SetAnswer(new ServiceAnswer<bool>(HandleDevOnlyCommunityShopTabSuccess, HandleDevOnlyCommunityShopTabFailure));
		request.Execute();
	}

	private void HandleDevOnlyRestoreFeaturedRequest(uint selectedIndex)
	{
		LoadingPresenter.NotifyLoading();
		var currentPreviewedRobot = m_items[(int)m_selectedIndex];
		var submission = currentPreviewedRobot.GetItemData();

		var request = ServiceRequests.Create<RestoreFeaturedRequest, uint>(submission.GetId());
		request.SetAnswer(new ServiceAnswer<bool>(HandleDevOnlyCommunityShopTabSuccess, HandleDevOnlyCommunityShopTabFailure));
		request.Execute();
	}

	private void HandleDevOnlyCommunityShopTabSuccess(bool success)
	{
		LoadingPresenter.NotifyLoadingDone();
		// After a featured change succeeds, it notifies listeners and reloads the list if the view
		// is visible.
		Events.NotifyItemModificationCompleted();
		RefreshPreviewParams();
	}

	private void HandleDevOnlyCommunityShopTabFailure(ServiceBehaviour details)
	{
		LoadingPresenter.NotifyLoadingDone();
		ErrorWindow.ShowStandardErrorWindow(details);
	}

	private void HandlePreviewData(RobotCostInfo item, SerializedDataPair launchRobotResponse)
	{
		// Listings of level 100 or more are flagged as premium when the robot data is handed on.
		bool isPremium = 100 <= item.GetItemData().GetLevel();
		Events.NotifyPreviewRobotAttached(
			launchRobotResponse.primaryBytes,
			launchRobotResponse.secondaryBytes,
			item.GetItemData().GetName(),
			isPremium,
			item.GetItemData().GetId());

		// Tells the model view whether there is more than one item in the list.
		var hasMultiplePreviewRobots = m_items.Count > 1;
		m_modelView.ShowItem(item, hasMultiplePreviewRobots);
		LoadingPresenter.NotifyLoadingDone();
	}

	private void HandleNextRobotRequested()
	{
		var isAtEndOfList = m_selectedIndex == m_items.Count - 1;
		// Wraps around: from the last index of a 5-item list, next selects index 0.
		uint nextIndex = isAtEndOfList ? 0 : m_selectedIndex + 1;
		HandlePreviewItem(nextIndex);
	}

	private void OnSearchParametersUpdated(InventoryFilterState args)
    {
		m_searchState.sortBy = args.SortMode;

		// The view's filter values are offset by one, so 0 becomes -1, meaning no filter. A value
		// of 3 becomes 2, and the name of MovementType 2 is then parsed as a MovementCategory, so
		// the two enums must share member names.
		int filterByType = (int)args.MovementFilter - 1;
		int filterByWeapon = (int)args.WeaponFilter - 1;
		
		bool hasMovementKeyword = filterByType != -1;
		bool hasWeaponKeyword = filterByWeapon != -1;

		m_searchState.filterByTypeIndex = filterByType;

		if(hasMovementKeyword)
		{
			var movementTypeName = System.Enum.GetName(typeof(MovementType), filterByType);
			var movementCategory = (MovementCategory)System.Enum.Parse(typeof(MovementCategory), movementTypeName);
			m_searchState.filterByTypeIndex = (int)movementCategory;
		}

		m_searchState.filterByWeaponIndex = filterByWeapon;

		if(hasWeaponKeyword)
		{
			var weaponPropertyName = System.Enum.GetName(typeof(WeaponType), filterByWeapon);
			var weaponCategory = (WeaponCategory)System.Enum.Parse(typeof(WeaponCategory), weaponPropertyName);
			m_searchState.filterByWeaponIndex = (int)weaponCategory;
		}

		m_searchState.filterByRatingIndex = -1;
		m_searchState.filterByTierIndex = -1;

		// For minimumRating 2: tierRatingIndex is 1, the tier index is
		// m_iconDatas[1].GetBaseDamage() - 1, and the rating index is
		// m_iconDatas[0].GetBaseDamage(). A minimumRating of 1 gives a rating index of 0.
		if (args.minimumRating != 0)
		{
			var tierRatingIndex = (int)args.minimumRating - 1;
			var tierData = m_iconDatas[tierRatingIndex];
			m_searchState.filterByTierIndex = (int)tierData.GetBaseDamage() - 1;
			var ratingIndex = tierRatingIndex == 0 ? 0 : m_iconDatas[tierRatingIndex - 1].GetBaseDamage();
			m_searchState.filterByRatingIndex = (int)ratingIndex;
		}

        m_searchState.includeUnavailable = args.includeUnavailable;
        m_searchState.onlyFavourites = args.onlyFavourites;
        m_searchState.includeOwned = args.includeOwned;
        m_searchState.onlyCompatible = args.onlyCompatible;
        m_searchState.filterText = args.SearchText;
        m_searchState.searchField = args.SearchField;
        m_searchState.searchMode = args.SearchMode;

		// Any parameter change restarts from page 1 with an empty list, but only while the list
		// view is visible.
		RefreshPreviewParams();
    }

	private void RefreshPreviewParams()
	{
		// While the list is hidden, nothing reloads. The next reset happens through a later
		// refresh, such as a successful robot modification.
		if (m_view.gameObject.activeInHierarchy)
		{
			InitPreviewParames();
		}
	}

	private void OnPlayerLevelChanged(uint level)
	{
		m_playerLevel = level;
	}

	private void OnRemovePlayerShopSubmissionServiceSucceeded(CounterSet args)
	{
		LoadingPresenter.NotifyLoadingDone();
		// After a removal it reports the collected earnings, then reloads the earnings, the
		// balance and the list.
		Events.RobotShopItemRemoved();
		m_view.ShowCollectedEarningsPopup(
			args.Tertiary,
			args.Primary,
			args.Quaternary,
			args.Secondary);
		RefreshEarningsUI();
		Wallet.RefreshBalance();
		RefreshPreviewParams();
	}

	private void OnReportAbuseSucceeded(bool result)
	{
		OnReportAbuseCompleted();
	}

	/// <summary>
	/// Success and failure end the same way, so the list reloads even when the report fails.
	/// </summary>
	private void OnReportAbuseFailed(ServiceBehaviour details)
	{
		OnReportAbuseCompleted();
	}

	private void OnReportAbuseCompleted()
	{
		LoadingPresenter.NotifyLoadingDone();
		Events.RobotShopItemRemoved();
		RefreshPreviewParams();
	}

	private void HandleCloseRequest()
	{
		// Closing the preview forgets the robot, so later search answers no longer re-preview it
		// or move the selection.
		m_previewRobot = null;
	}
}

/// <summary>
/// Pairs a transform with a Cube, both set once in the constructor and exposed as public fields.
/// </summary>
internal sealed class RobotShopEntryBinding
{
	public Transform Root;

	public Cube Behaviour;

	internal RobotShopEntryBinding(Transform root, Cube behaviour)
	{
		Root = root;
		Behaviour = behaviour;
	}
}
