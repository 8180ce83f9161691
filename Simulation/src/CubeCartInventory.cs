/*
 * Holds a shop cart of cubes to buy, split into soft-currency and hard-currency counts, plus a
 * list of owned cubes to sell, and turns both into one purchase request. AddToCart and AddToSell
 * change the counts, while CanAfford, HasSellStock and CanAddMore check them against the wallet
 * balance, stored cube counts and a limit below 1000. TryPurchase packs each cube type's three
 * counts into one uint and sends them. On reply the wallet and storage take the server's numbers,
 * both lists are cleared and change listeners run. The balance and sell scale come from callbacks
 * hooked up after injection.
 */
using Mothership;
using System;
using Svelto.Factories;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CubeCartInventory : IDependencyAware
{
	public Color PrimaryColor;

	public Color SecondaryColor;

	/// <summary>
	/// Cart counts per cube type: low is the number bought with soft currency, high the number
	/// bought with any other currency.
	/// </summary>
	private Dictionary<CubeTypeID, TimestampPair> cart;

	/// <summary>
	/// Cubes to sell per type; only low is used, holding the count to sell.
	/// </summary>
	private Dictionary<CubeTypeID, TimestampPair> sellItems;

	/// <summary>
	/// Last balance reported by the wallet listener; it is zero until the first report, so
	/// CanAfford fails for any positive cost before then.
	/// </summary>
	private Balance balance;

	/// <summary>
	/// Loading overlay built when a purchase request goes out and destroyed on each reply path.
	/// </summary>
	private GameObject loadingScreen;

	/// <summary>
	/// Fraction of the soft buy price paid for a sold cube; it stays 0 until OnCatalogLoaded runs,
	/// so every sell price is 0 before that.
	/// </summary>
	private float sellScale;

	private Action onChanged;

	private Action<CurrencyType, uint> onCurrencyChanged;

	private ICubeCatalog cubeCatalog;

	private IWallet wallet;

	private ICubeDepotData depotData;

	private CubeInventory cubeStorage;

	private IServiceRequestFactory serviceRequests;

	private IGameObjectFactory gameObjectFactory;

	public CubeCartInventory()
	{
		// Empty starting delegates let onChanged and onCurrencyChanged be invoked without a null
		// check, even after every listener is removed.
		onChanged = delegate { };
		onCurrencyChanged = delegate { };
		balance = default(Balance);
		cart = new Dictionary<CubeTypeID, TimestampPair>();
		sellItems = new Dictionary<CubeTypeID, TimestampPair>();
	}

	/// <summary>
	/// Synchronized locks on this instance, so listener changes made from different threads don't
	/// overwrite each other.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangedListener(Action listener)
	{
		onChanged += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangedListener(Action listener)
	{
		onChanged -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddCurrencyListener(Action<CurrencyType, uint> listener)
	{
		onCurrencyChanged += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveCurrencyListener(Action<CurrencyType, uint> listener)
	{
		onCurrencyChanged -= listener;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		Wallet.AddWalletChangedListener(new Action<uint, uint>((uint softCurrency, uint hardCurrency) =>
		{
			balance = new Balance(softCurrency, hardCurrency);
		}));
		// sellScale is read only once the depot catalog has loaded.
		DepotData.RunWhenCatalogLoaded = new Action(OnCatalogLoaded);
	}

	[Svelto.IoC.Inject]
	public ICubeCatalog CubeCatalog
	{
		private get
		{
			return cubeCatalog;
		}
		set
		{
			cubeCatalog = value;
		}
	}

	[Svelto.IoC.Inject]
	public IWallet Wallet
	{
		private get
		{
			return wallet;
		}
		set
		{
			wallet = value;
		}
	}

	[Svelto.IoC.Inject]
	public ICubeDepotData DepotData
	{
		private get
		{
			return depotData;
		}
		set
		{
			depotData = value;
		}
	}

	[Svelto.IoC.Inject]
	public CubeInventory CubeStorage
	{
		private get
		{
			return cubeStorage;
		}
		set
		{
			cubeStorage = value;
		}
	}

	[Svelto.IoC.Inject]
	public IServiceRequestFactory ServiceRequests
	{
		private get
		{
			return serviceRequests;
		}
		set
		{
			serviceRequests = value;
		}
	}

	[Svelto.IoC.Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return gameObjectFactory;
		}
		set
		{
			gameObjectFactory = value;
		}
	}

	public IEnumerable<CubeTypeID> GetCartCubeTypes()
	{
		return cart.Keys;
	}

	public IEnumerable<CubeTypeID> GetSellCubeTypes()
	{
		return sellItems.Keys;
	}

	public void AddToCart(CubeTypeID cubeType, int count, CurrencyType currency)
	{
		// A missing type gets a new entry first, and the entry is removed again once both counts
		// are zero, so zero-count entries do not linger.
		if (!IsInCart(cubeType))
		{
			cart.Add(cubeType, new TimestampPair());
		}

		TimestampPair entry = cart[cubeType];
		// SC goes to low; any other currency, HC included, goes to high.
		if (currency == CurrencyType.SC)
		{
			AdjustCount(ref entry.low, count);
		}
		else
		{
			AdjustCount(ref entry.high, count);
		}

		if (entry.low <= 0u && entry.high <= 0u)
		{
			cart.Remove(cubeType);
		}
	}

	public void AddToSell(CubeTypeID cubeType, int count)
	{
		if (!IsInSell(cubeType))
		{
			sellItems.Add(cubeType, new TimestampPair());
		}

		TimestampPair entry = sellItems[cubeType];
		AdjustSellCount(ref entry.low, count);
		if (entry.low <= 0u)
		{
			sellItems.Remove(cubeType);
		}
	}

	private void AdjustCount(ref uint current, int delta)
	{
		// A positive delta is added. A zero or negative one is summed and floored at zero: current
		// 2 with delta -5 gives -3, which Clamp(-3, 0, -3) lifts to 0, while current 5 with delta
		// -2 gives 3.
		if (delta > 0)
		{
			current = current + (uint)delta;
		}
		else
		{
			delta = (int)current + delta;
			current = (uint)Mathf.Clamp(delta, 0, delta);
		}
	}

	private void AdjustSellCount(ref uint current, int delta)
	{
		// Same arithmetic as AdjustCount, applied to sell counts.
		if (delta > 0)
		{
			current = current + (uint)delta;
		}
		else
		{
			delta = (int)current + delta;
			current = (uint)Mathf.Clamp(delta, 0, delta);
		}
	}

	public uint GetTotalCount(CurrencyType currency)
	{
		uint total = 0u;
		// SellSC sums sell counts; SC and HC sum the cart's low or high counts; any other currency
		// returns 0.
		if (currency == CurrencyType.SellSC)
		{
			foreach (TimestampPair entry in sellItems.Values)
			{
				total += entry.low;
			}
		}
		else
		{
			foreach (TimestampPair entry in cart.Values)
			{
				if (currency == CurrencyType.SC)
				{
					total += entry.low;
				}

				if (currency == CurrencyType.HC)
				{
					total += entry.high;
				}
			}
		}

		return total;
	}

	public TimestampPair GetCartEntry(CubeTypeID cubeType)
	{
		// A type not in the cart yields a newly constructed TimestampPair rather than throwing.
		if (IsInCart(cubeType))
		{
			return cart[cubeType];
		}

		return new TimestampPair();
	}

	public TimestampPair GetSellEntry(CubeTypeID cubeType)
	{
		if (IsInSell(cubeType))
		{
			return sellItems[cubeType];
		}

		return new TimestampPair();
	}

	public void TryPurchase(Action onSuccess)
	{
		// Does nothing, and never calls onSuccess, when both lists are empty, any sell type
		// exceeds stored stock, or CanAfford fails.
		if (cart.Keys.Count > 0 || sellItems.Keys.Count > 0)
		{
			bool hasSellStock = true;
			foreach (CubeTypeID cubeType in sellItems.Keys)
			{
				// A count of 0 checks only that the stored count covers what is already listed for
				// sale.
				if (!HasSellStock(cubeType, 0))
				{
					hasSellStock = false;
					break;
				}
			}

			if (CanAfford() && hasSellStock)
			{
				Dictionary<uint, uint> packedItems = new Dictionary<uint, uint>();
				// Builds the union of cart and sell types, so a type in both lists gets one packed
				// entry.
				List<CubeTypeID> cubeTypes = new List<CubeTypeID>(cart.Keys);
				foreach (CubeTypeID cubeType in sellItems.Keys)
				{
					if (!cubeTypes.Contains(cubeType))
					{
						cubeTypes.Add(cubeType);
					}
				}

				foreach (CubeTypeID cubeType in cubeTypes)
				{
					// Bits 0 to 9 hold the soft-currency cart count, bits 10 to 19 the
					// hard-currency count, and bits 20 and up the sell count. For example, 3 soft,
					// 2 hard and 5 to sell pack as 3 | 2048 | 5242880 = 5244931. Each 10-bit field
					// holds up to 1023, above the limit below 1000 that CanAddMore checks.
					uint packed = 0u;
					if (cart.ContainsKey(cubeType))
					{
						packed |= PackCartEntry(cart[cubeType]);
					}

					if (sellItems.ContainsKey(cubeType))
					{
						packed |= sellItems[cubeType].low << 20;
					}

					packedItems.Add(cubeType.ID, packed);
				}

				SendPurchase(onSuccess, packedItems);
			}
		}
	}

	private void SendPurchase(Action onSuccess, Dictionary<uint, uint> packedItems)
	{
		PurchaseRequestContext context = new PurchaseRequestContext();
		context.successAction = onSuccess;
		context.owner = this;
		// The loading screen is shown before the request runs. A reply goes to
		// PurchaseRequestContext, and a failure goes to OnPurchaseFailed, which offers a retry.
		loadingScreen = GameObjectFactory.Build(ResourceStrings.Lookup(-700108904));
		loadingScreen.name = ResourceStrings.Lookup(-700109029);
		loadingScreen.SetActive(true);
		loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700104686));
		IItemCountsRequest request = ServiceRequests.Create<IItemCountsRequest, Dictionary<uint, uint>>(packedItems);
		request.SetAnswer(new ServiceAnswer<IndexMap>(new Action<IndexMap>(context.HandleResponse), new Action<ServiceBehaviour>((ServiceBehaviour behaviour) =>
		{
			OnPurchaseFailed(behaviour, StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700103726)));
		})));
		request.Execute();
	}

	private uint PackCartEntry(TimestampPair entry)
	{
		return entry.low | entry.high << 10;
	}

	private void OnPurchaseCompleted(Balance newBalance, Dictionary<uint, uint> updatedCounts)
	{
		// Storage takes the server's count for each returned id. TrackPurchase reads cart and
		// sellItems, so it must run before both are cleared, and onChanged fires only after they
		// are empty.
		UnityEngine.Object.Destroy(loadingScreen);
		Wallet.SetBalance(newBalance);
		foreach (KeyValuePair<uint, uint> entry in updatedCounts)
		{
			CubeStorage.SetCubes((CubeTypeID)entry.Key, entry.Value);
			TrackPurchase(entry.Key);
		}

		cart.Clear();
		sellItems.Clear();
		onChanged();
		AnalyticsTracker.TrackQuit();
	}

	private void OnPurchaseFailed(ServiceBehaviour behaviour, string buttonText)
	{
		// The retry button rebuilds the loading screen and runs the failed behaviour's
		// MainBehaviour; the alternative button runs its Alternative.
		ErrorRetryContext context = new ErrorRetryContext();
		context.error = behaviour;
		context.owner = this;
		UnityEngine.Object.Destroy(loadingScreen);
		ErrorWindow.ShowErrorWindow(new GenericErrorData(context.error.errorTitle, context.error.errorBody, buttonText, context.error.alternativeText, new Action(context.RetryPurchase), context.error.Alternative), null, true);
	}

	private void OnPurchaseResponseError(ServiceBehaviour behaviour)
	{
		// Used when applying a successful reply throws; the window's only button quits the
		// application.
		UnityEngine.Object.Destroy(loadingScreen);
		ErrorWindow.ShowErrorWindow(new GenericErrorData(behaviour.errorTitle, behaviour.errorBody, StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700096300)), new Action(ApplicationQuitter.QuitNow)), null, true);
	}

	private void TrackPurchase(uint cubeId)
	{
		// Reports analytics for one returned id: the soft count, the hard count with its
		// hard-currency total, and the soft value of any cubes sold. An id found in neither list
		// reports nothing.
		CubeTypeID cubeType = (CubeTypeID)cubeId;
		Balance total = default(Balance);
		if (cart.ContainsKey(cubeType))
		{
			TimestampPair entry = cart[cubeType];
			CubeTypeData cubeData = CubeCatalog.CubeTypeDataOf(cubeType);
			string nameKey = cubeData.nameStrKey;
			Balance price = DepotData.GetDepotData(cubeType);
			total.softCurrency = entry.low * price.softCurrency;
			total.hardCurrency = entry.high * price.hardCurrency;
			if (entry.low > 0u)
			{
				AnalyticsTracker.TrackTagCount(nameKey, entry.low);
			}

			if (entry.high > 0u)
			{
				AnalyticsTracker.TrackTagRange(nameKey, entry.high, total.hardCurrency);
			}
		}

		if (sellItems.ContainsKey(cubeType))
		{
			TimestampPair sellEntry = sellItems[cubeType];
			AnalyticsTracker.TrackLevelFail(GetSellPrice(cubeType) * sellEntry.low);
		}
	}

	public Balance GetCartValue()
	{
		// Sums count times depot price per currency: low times the soft price and high times the
		// hard price.
		Balance total = new Balance(0u, 0u);
		foreach (CubeTypeID cubeType in cart.Keys)
		{
			total.softCurrency += cart[cubeType].low * DepotData.GetDepotData(cubeType).softCurrency;
			total.hardCurrency += cart[cubeType].high * DepotData.GetDepotData(cubeType).hardCurrency;
		}

		return total;
	}

	public uint GetSellValue()
	{
		uint total = 0u;
		foreach (CubeTypeID cubeType in sellItems.Keys)
		{
			total += sellItems[cubeType].low * GetSellPrice(cubeType);
		}

		return total;
	}

	public uint GetSellPrice(CubeTypeID cubeType, out uint buyPrice)
	{
		buyPrice = DepotData.GetDepotData(cubeType).softCurrency;
		// Rounds up, so a buy price of 15 with sellScale 0.25 gives 3.75 and sells for 4. This
		// overload also hands back the buy price.
		return (uint)Mathf.CeilToInt((float)buyPrice * sellScale);
	}

	public uint GetSellPrice(CubeTypeID cubeType)
	{
		uint buyPrice = DepotData.GetDepotData(cubeType).softCurrency;
		return (uint)Mathf.CeilToInt((float)buyPrice * sellScale);
	}

	public bool CanAfford()
	{
		// Sell income offsets only the soft-currency cost, and the hard-currency cost must be
		// covered by the balance alone. For example, balance 100 soft, cost 150 soft and income 60
		// soft passes, since 160 >= 150.
		Balance cost = new Balance(0u, 0u);
		Balance income = new Balance(0u, 0u);
		foreach (KeyValuePair<CubeTypeID, TimestampPair> entry in cart)
		{
			Balance price = DepotData.GetDepotData(entry.Key);
			cost.softCurrency += entry.Value.low * price.softCurrency;
			cost.hardCurrency += entry.Value.high * price.hardCurrency;
		}

		foreach (KeyValuePair<CubeTypeID, TimestampPair> entry in sellItems)
		{
			income.softCurrency += entry.Value.low * GetSellPrice(entry.Key);
		}

		return balance.softCurrency + income.softCurrency >= cost.softCurrency && !(balance.hardCurrency < cost.hardCurrency);
	}

	public void AddCartItem(AddCartButtonData data)
	{
		// The count is negated, so a positive numberToAdd lowers the cart count by that many.
		// Listeners get price times numberToAdd in the chosen currency, or 0 for a currency other
		// than SC or HC.
		AddToCart(data.cubeType, -1 * data.numberToAdd, data.currencyType);
		Balance price = DepotData.GetDepotData(data.cubeType);
		uint amount = 0u;
		if (data.currencyType == CurrencyType.HC)
		{
			amount = price.hardCurrency * (uint)data.numberToAdd;
		}

		if (data.currencyType == CurrencyType.SC)
		{
			amount = price.softCurrency * (uint)data.numberToAdd;
		}

		onCurrencyChanged(data.currencyType, amount);
	}

	public bool CanAddMore(AddCartButtonData data)
	{
		// A type not yet listed can always be added. Otherwise the current count plus numberToAdd
		// must stay below 1000, computed in long so a negative numberToAdd cannot wrap.
		CubeTypeID cubeType = data.cubeType;
		if (data.currencyType == CurrencyType.SellSC)
		{
			if (!sellItems.ContainsKey(cubeType))
			{
				return true;
			}

			return (long)sellItems[cubeType].low + data.numberToAdd < 1000L;
		}

		if (!cart.ContainsKey(cubeType))
		{
			return true;
		}

		if (data.currencyType == CurrencyType.SC)
		{
			return (long)cart[cubeType].low + data.numberToAdd < 1000L;
		}

		return (long)cart[cubeType].high + data.numberToAdd < 1000L;
	}

	public bool HasSellStock(CubeTypeID cubeType, int count)
	{
		// A negative count takes cubes off the sale list, so it passes without a stock check.
		// Otherwise the stored count must cover the request plus what is already listed: 10
		// stored, 8 listed and 3 requested fails, since 10 < 11.
		if (count < 0)
		{
			return true;
		}

		uint reserved = 0u;
		if (sellItems.ContainsKey(cubeType))
		{
			reserved = sellItems[cubeType].low;
		}

		return (long)CubeStorage.GetCount(cubeType) >= count + (long)reserved;
	}

	public bool IsInCart(CubeTypeID cubeType)
	{
		return cart.ContainsKey(cubeType);
	}

	public bool IsInSell(CubeTypeID cubeType)
	{
		return sellItems.ContainsKey(cubeType);
	}

	private void OnCatalogLoaded()
	{
		sellScale = DepotData.sellScale;
	}

	private sealed class PurchaseRequestContext
	{
		internal Action successAction;

		internal CubeCartInventory owner;

		public PurchaseRequestContext()
		{
		}

		internal void HandleResponse(IndexMap response)
		{
			// ids[0] and ids[1] become the new soft and hard balance, and remap carries the new
			// per-type cube counts. Any exception while applying them is logged and shown through
			// OnPurchaseResponseError, and successAction is then skipped.
			try
			{
				owner.OnPurchaseCompleted(new Balance(response.ids[0], response.ids[1]), response.remap);
			}
			catch (Exception exception)
			{
				Utility.Console.LogError(ResourceStrings.Lookup(-700108833) + exception.Message);
				Utility.Console.LogError(exception.StackTrace);
				ServiceBehaviour behaviour = new ServiceBehaviour(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700108997));
				owner.OnPurchaseResponseError(behaviour);
				return;
			}

			successAction();
		}
	}

	private sealed class ErrorRetryContext
	{
		internal ServiceBehaviour error;

		internal CubeCartInventory owner;

		public ErrorRetryContext()
		{
		}

		internal void RetryPurchase()
		{
			// Restores the loading overlay that OnPurchaseFailed destroyed while the failed
			// behaviour runs again.
			owner.loadingScreen = owner.GameObjectFactory.Build(ResourceStrings.Lookup(-700108904));
			owner.loadingScreen.name = ResourceStrings.Lookup(-700108802);
			owner.loadingScreen.SetActive(true);
			owner.loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700104686));
			error.MainBehaviour();
		}
	}
}
