using System;
using System.Collections.Generic;

using Svelto.IoC;
using Svelto.ServiceLayer;

// Token: 0x0200147E RID: 5246
internal sealed class CubeDepot2 : IDependencyAware, ICubeDepotData
{
	// Token: 0x06008A89 RID: 35463 RVA: 0x006FBE3B File Offset: 0x006FA23B
	public CubeDepot2()
	{
		// Starts as an empty delegate so callbacks can be combined with += and invoked without a
		// null check.
		this.mRunWhenCatalogLoaded = delegate()
		{
		};
	}

	// Token: 0x06008A8A RID: 35466 RVA: 0x006FBE60 File Offset: 0x006FA260
	void IDependencyAware.OnDependenciesInjected()
	{
		// Empty catalog until the balance answer arrives; mCatalog is never null after injection.
		this.mCatalog = new Dictionary<CubeTypeID, Balance>();
		// Two independent requests; either may finish first, and each completion handler checks
		// whether the other has already landed.
		IServiceRequest serviceRequest = this.ServiceRequestFactory.Create<BalanceItemCatalog>().SetAnswer(new ServiceAnswer<BalanceSnapshot>(new Action<BalanceSnapshot>(this.HandleBalanceCatalog_Completed), new Action<ServiceBehaviour>(this.HandleCatalogError)));
		serviceRequest.Execute();
		IServiceRequest serviceRequest2 = this.ServiceRequestFactory.Create<IPhotonRequest2>().SetAnswer(new ServiceAnswer<ShieldData>(new Action<ShieldData>(this.HandleSellScaleRatioCatalog_Completed), new Action<ServiceBehaviour>(this.HandleCatalogError)));
		serviceRequest2.Execute();
	}

	// Token: 0x170010E8 RID: 4328
	// (set) Token: 0x06008A8B RID: 35467 RVA: 0x006FBEE7 File Offset: 0x006FA2E7
	[Inject]
	public IServiceRequestFactory ServiceRequestFactory { private get; set; }

	// Token: 0x06008A8C RID: 35468 RVA: 0x006FBF04 File Offset: 0x006FA304
	private void HandleBalanceCatalog_Completed(BalanceSnapshot items)
	{
		// Replaces the empty placeholder dictionary with the loaded balances.
		this.mCatalog = items.balances;
		this.mBalancesLoaded = true;
		if (this.mSellScale.HasValue)
		{
			this.ReadyToAnswerCubeLoaded();
		}
	}

	// Token: 0x06008A8D RID: 35469 RVA: 0x006FBF1F File Offset: 0x006FA31F
	private void HandleSellScaleRatioCatalog_Completed(ShieldData settings)
	{
		this.mSellScale = new float?(settings.shieldValue);
		// Readiness fires here only once the balance catalog has arrived.
		if (this.mBalancesLoaded)
		{
			this.ReadyToAnswerCubeLoaded();
		}
	}

	// Token: 0x06008A8E RID: 35470 RVA: 0x006FBF45 File Offset: 0x006FA345
	private void ReadyToAnswerCubeLoaded()
	{
		// Set before invoking so callbacks registered from inside the queued ones run immediately
		// instead of being queued.
		this.mCatalogLoaded = true;
		this.mRunWhenCatalogLoaded();
		// Reset so queued callbacks run at most once even if both completions call this method.
		this.mRunWhenCatalogLoaded = delegate()
		{
		};
	}

	// Token: 0x06008A8F RID: 35471 RVA: 0x006FBF64 File Offset: 0x006FA364
	private void HandleCatalogError(ServiceBehaviour behaviour)
	{
		ErrorWindow.ShowStandardErrorWindow(behaviour);
	}

	// Token: 0x170010E9 RID: 4329
	// (get) Token: 0x06008A90 RID: 35472 RVA: 0x006FBF6C File Offset: 0x006FA36C
	public float sellScale
	{
		get
		{
			// Throws if read before the sell-scale request has completed.
			return this.mSellScale.Value;
		}
	}

	// Token: 0x170010EA RID: 4330
	// (set) Token: 0x06008A91 RID: 35473 RVA: 0x006FBF79 File Offset: 0x006FA379
	public Action RunWhenCatalogLoaded
	{
		set
		{
			// After loading, the callback runs at once; before, it is queued. Despite being a
			// setter, assignments accumulate rather than replace.
			if (this.mCatalogLoaded)
			{
				value();
			}
			else
			{
				this.mRunWhenCatalogLoaded += value;
			}
		}
	}

	// Token: 0x06008A92 RID: 35474 RVA: 0x006FBF94 File Offset: 0x006FA394
	public Balance GetDepotData(CubeTypeID cubeType)
	{
		// Throws KeyNotFoundException for a cube type not in the catalog.
		return this.mCatalog[cubeType];
	}

	// Token: 0x06008A93 RID: 35475 RVA: 0x006FBFA2 File Offset: 0x006FA3A2
	public bool IsCubeInDepot(CubeTypeID cubeType, bool ignoreHiddenFlag = false)
	{
		// Hidden entries count as absent unless ignoreHiddenFlag is true.
		return this.mCatalog.ContainsKey(cubeType) && (ignoreHiddenFlag || !this.mCatalog[cubeType].hidden);
	}

	// Token: 0x040086BB RID: 34491
	private float? mSellScale;

	// Token: 0x040086BC RID: 34492
	private Dictionary<CubeTypeID, Balance> mCatalog;

	// Token: 0x040086BD RID: 34493
	private bool mCatalogLoaded;

	private bool mBalancesLoaded;

	// Token: 0x040086BF RID: 34495
	private Action mRunWhenCatalogLoaded;
}
