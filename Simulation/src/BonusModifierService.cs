/*
 * Tracks a timed premium membership and runs its purchase flow. When the framework initializes, it
 * requests the purchasable definitions, a cost and reward triple, and the premium time remaining;
 * any nonzero remaining time turns membership on. While membership is active, Tick counts the time
 * down and raises the timesup callback once it falls below zero. A purchase takes three steps:
 * BuyFortyFiveDaysPremiumMembership stores the chosen index and waits for a wallet refresh,
 * ValidatePurchase asks the view to confirm or to report too little money, and
 * PurchaseThroughFortytiveDaysPremium sends the request and starts the membership from the answer.
 * Any failed request shows the standard error window and removes the wait animation.
 */
using Mothership;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class BonusModifierService : IWaitForFrameworkInitialization, ITickable, ITickableBase, IPremiumAccount
{
  /// <summary>
  /// Filled when the definitions answer arrives and null until then; the purchase methods index it
  /// with _iapIndex.
  /// </summary>
  public VersionedName[] _iapDefinitions;
  /// <summary>
  /// Set by BuyFortyFiveDaysPremiumMembership and used directly as an array index later, so it must
  /// be below the length of _iapDefinitions.
  /// </summary>
  private uint _iapIndex;
  /// <summary>
  /// Both received flags are cleared when the definitions and prices are requested, and each is set
  /// by its own answer; DidPremiumAlreadyStart reads them.
  /// </summary>
  private bool _iapDefinitionsReceived;
  private bool _prepurchaseInfoReceived;
  /// <summary>
  /// Set when the purchase request is sent and cleared on success or on error, so it actually marks
  /// a purchase in progress.
  /// </summary>
  private bool _purchaseFinished;
  /// <summary>
  /// True while the remaining time is counting down; Tick does nothing while it is false.
  /// </summary>
  private bool _isPremiumMembershipActive;
  private int _cost;
  private int _referrerReward;
  private int _referredReward;
  private TimeSpan _timeRemaining;
  private GameObject _purchaseWaitDialogAnimation;
  public BuyPremiumView _buyPremiumView;
  private Action<TimeSpan> OnPremiumMembershipStart;
  private Action OnPremiumMembershipTimesup;
  private Action<VersionedName[]> OnIAPDefinitionsReceived;
  private IServiceRequestFactory _serviceRequestFactory;
  private IGameObjectFactory _gameObjectFactory;
  private IWallet _wallet;

  /// <summary>
  /// Each callback starts as an empty lambda, so invoking it is never a null call, even with no
  /// subscribers.
  /// </summary>
  public BonusModifierService()
  {
    OnPremiumMembershipStart = (Action<TimeSpan>) (timeRemaining =>
    {

    });
    OnPremiumMembershipTimesup = (Action) (() =>
    {

    });
    OnIAPDefinitionsReceived = (Action<VersionedName[]>) (newIapDefinitions =>
    {

    });
  }

  /// <summary>
  /// Synchronized locks on the instance, so concurrent register and unregister calls cannot lose a
  /// combined delegate.
  /// </summary>
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RegisterOnPremiumMembershipStart(Action<TimeSpan> a)
  {
    OnPremiumMembershipStart += a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void UnRegisterOnPremiumMembershipStart(Action<TimeSpan> a)
  {
    OnPremiumMembershipStart -= a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RegisterOnPremiumMembershipTimesup(Action a)
  {
    OnPremiumMembershipTimesup += a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void UnRegisterOnPremiumMembershipTimesup(Action a)
  {
    OnPremiumMembershipTimesup -= a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RegisterOnIAPDefinitionsReceived(Action<VersionedName[]> a)
  {
    OnIAPDefinitionsReceived += a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void UnRegisterOnIAPDefinitionsReceived(Action<VersionedName[]> a)
  {
    OnIAPDefinitionsReceived -= a;
  }

  /// <summary>
  /// The remaining-time request passes false, so it is not forced to be destroyed on completion;
  /// all answers come back later through callbacks.
  /// </summary>
  void IWaitForFrameworkInitialization.OnFrameworkInitialized()
  {
    OnIAPDefinitionsRequest();
    TryForRemainingTimeAndStart(false);
  }

  /// <summary>
  /// Set by injection; the getter is private, so only this class reads the factory.
  /// </summary>
  [Inject]
  internal IServiceRequestFactory ServiceRequestFactory
  {
    private get
    {
      return _serviceRequestFactory;
    }
    set
    {
      _serviceRequestFactory = value;
    }
  }

  [Inject]
  internal IGameObjectFactory GameObjectFactory
  {
    private get
    {
      return _gameObjectFactory;
    }
    set
    {
      _gameObjectFactory = value;
    }
  }

  [Inject]
  internal IWallet Wallet
  {
    private get
    {
      return _wallet;
    }
    set
    {
      _wallet = value;
    }
  }

  public int GetCost()
  {
    return _cost;
  }

  private void SetCost(int value)
  {
    _cost = value;
  }

  public int GetReferrerReward()
  {
    return _referrerReward;
  }

  private void SetReferrerReward(int value)
  {
    _referrerReward = value;
  }

  public int GetReferredReward()
  {
    return _referredReward;
  }

  private void SetReferredReward(int value)
  {
    _referredReward = value;
  }

  public TimeSpan GetTimeRemaining()
  {
    return _timeRemaining;
  }

  /// <summary>
  /// True only when both pre-purchase answers have arrived and no purchase is in flight; it does
  /// not look at whether membership is active.
  /// </summary>
  public bool DidPremiumAlreadyStart()
  {
    return !_purchaseFinished && _prepurchaseInfoReceived && _iapDefinitionsReceived;
  }

  /// <summary>
  /// Reports the active-membership flag, which becomes true on a successful purchase or on a
  /// nonzero remaining time from the server.
  /// </summary>
  public bool DidPurchaseFinish()
  {
    return _isPremiumMembershipActive;
  }

  /// <summary>
  /// deltaTime is in seconds. For example, with 0.5 s remaining and a delta of 0.6, the time
  /// becomes -0.1, membership is switched off, and the timesup callback fires once. A value of
  /// exactly zero waits one more tick.
  /// </summary>
  public void Tick(float deltaTime)
  {
    if (!_isPremiumMembershipActive)
      return;
    TimeSpan timeSpan = TimeSpan.FromSeconds((double) deltaTime);
    _timeRemaining -= timeSpan;
    if (!(_timeRemaining < TimeSpan.Zero))
      return;
    _isPremiumMembershipActive = false;
    OnPremiumMembershipTimesup();
  }

  /// <summary>
  /// The answer goes to SetPremiumTimeRemaining, and a failure goes to the shared error handler;
  /// forcesDestroy only adds the ForcesDestroyOnComplete call before Execute.
  /// </summary>
  public void TryForRemainingTimeAndStart(bool forcesDestroy)
  {
    ITimeSpanRequest packeageAnswerRequest = ServiceRequestFactory.Create<ITimeSpanRequest>();
    if (forcesDestroy)
      packeageAnswerRequest.ForcesDestroyOnComplete();
    packeageAnswerRequest.SetAnswer(new ServiceAnswer<TimeSpan>(new Action<TimeSpan>(SetPremiumTimeRemaining), new Action<ServiceBehaviour>(OnServiceBehaviourError)));
    packeageAnswerRequest.Execute();
  }

  /// <summary>
  /// Both flags are cleared before sending, so DidPremiumAlreadyStart reads false until both fresh
  /// answers have arrived.
  /// </summary>
  private void OnIAPDefinitionsRequest()
  {
    _iapDefinitionsReceived = false;
    _prepurchaseInfoReceived = false;
    IOperationSource tableAnswerRequest = ServiceRequestFactory.Create<IOperationSource>();
    tableAnswerRequest.SetAnswer(new ServiceAnswer<ComponentListHolder>((Action<ComponentListHolder>) (result =>
    {
      // Listeners are notified before the flag is set, so a listener that calls
      // DidPremiumAlreadyStart from inside the callback still sees false.
      _iapDefinitions = result.componentList.ToArray();
      OnIAPDefinitionsReceived(_iapDefinitions);
      _iapDefinitionsReceived = true;
    }), new Action<ServiceBehaviour>(OnServiceBehaviourError)));
    tableAnswerRequest.Execute();
    IPhotonRequest3 gcPreviewAnswerRequest = ServiceRequestFactory.Create<IPhotonRequest3>();
    gcPreviewAnswerRequest.SetAnswer(new ServiceAnswer<ItemCounts>((Action<ItemCounts>) (result =>
    {
      // The three counts are read positionally: first is the cost, second the referrer reward, and
      // third the referred reward.
      SetCost(result.first);
      SetReferrerReward(result.second);
      SetReferredReward(result.third);
      _prepurchaseInfoReceived = true;
    }), new Action<ServiceBehaviour>(OnServiceBehaviourError)));
    gcPreviewAnswerRequest.Execute();
  }

  /// <summary>
  /// The funds check is deferred until the refreshed balance is reported through the wallet-changed
  /// listener.
  /// </summary>
  public void BuyFortyFiveDaysPremiumMembership(uint index)
  {
    _iapIndex = index;
    Wallet.AddWalletChangedListener(new Action<uint, uint>(ValidatePurchase));
    Wallet.RefreshBalance();
  }

  private void ValidatePurchase(uint oldGCValue, uint newGCValue)
  {
    // The listener is removed on the first notification, so each buy attempt validates once;
    // removal works because delegates with the same target and method compare equal.
    Wallet.RemoveWalletChangedListener(new Action<uint, uint>(ValidatePurchase));
    // Without a view, the balance notification is consumed and nothing is shown.
    if (!((UnityEngine.Object) _buyPremiumView != (UnityEngine.Object) null))
      return;
    // MajorVersion is treated as the price. With a balance of 500 and a price of 450 the
    // confirmation dialog opens; with a price of 600 the not-enough-money dialog opens.
    if ((long) newGCValue >= (long) _iapDefinitions[_iapIndex].MajorVersion)
      _buyPremiumView.ShowConfirmationDialog(_iapDefinitions[_iapIndex].ItemName, _iapDefinitions[_iapIndex].MajorVersion);
    else
      _buyPremiumView.ShowNotEnoughMoneyDialog();
  }

  /// <summary>
  /// This requires the definitions to have been received and _iapIndex to have been set by a prior
  /// buy call.
  /// </summary>
  public void PurchaseThroughFortytiveDaysPremium()
  {
    _purchaseFinished = true;
    CreatePurchaseWaitDialogAnimation();
    // The definition's MinorVersion is passed to the request as its int parameter.
    IServiceRequestMarker2 packageAnswerRequest = ServiceRequestFactory.Create<IServiceRequestMarker2, int>((int) _iapDefinitions[_iapIndex].MinorVersion);
    packageAnswerRequest.SetAnswer(new ServiceAnswer<TimedSequence>((Action<TimedSequence>) (result =>
    {
      // On success, the in-progress flag and the wait animation are cleared before the membership
      // state, balance and duration are applied and listeners hear of the start.
      _purchaseFinished = false;
      RemovePurchaseWaitDialogAnimation();
      _isPremiumMembershipActive = true;
      Wallet.SetGCBalance(result.GetSequenceId());
      _timeRemaining = result.GetDuration();
      OnPremiumMembershipStart(_timeRemaining);
      AnalyticsTracker.TrackSlotUpdate(_iapIndex, _iapDefinitions[_iapIndex].MajorVersion);
    }), new Action<ServiceBehaviour>(OnServiceBehaviourError)));
    packageAnswerRequest.Execute();
  }

  /// <summary>
  /// This handler is shared by all requests, so a failed definitions or time request also clears
  /// the purchase flag and tries to remove the wait animation.
  /// </summary>
  private void OnServiceBehaviourError(ServiceBehaviour serviceBehaviour)
  {
    ServiceBehaviour behaviour = serviceBehaviour;
    ErrorWindow.ShowStandardErrorWindow(behaviour);
    RemovePurchaseWaitDialogAnimation();
    _purchaseFinished = false;
  }

  public void CreatePurchaseWaitDialogAnimation()
  {
    // The wait animation is built from a looked-up resource name and activated immediately.
    _purchaseWaitDialogAnimation = GameObjectFactory.Build(ResourceStrings.Lookup(-700108904));
    _purchaseWaitDialogAnimation.SetActive(true);
  }

  public void RemovePurchaseWaitDialogAnimation()
  {
    // Unity's overloaded comparison treats a destroyed object as null, so a call with no live
    // animation does nothing.
    if (!((UnityEngine.Object) _purchaseWaitDialogAnimation != (UnityEngine.Object) null))
      return;
    UnityEngine.Object.Destroy((UnityEngine.Object) _purchaseWaitDialogAnimation);
  }

  private void SetPremiumTimeRemaining(TimeSpan timeRemaining)
  {
    // A zero answer leaves the membership state untouched; any other value activates it with that
    // remaining time.
    if (!(timeRemaining != TimeSpan.Zero))
      return;
    _isPremiumMembershipActive = true;
    _timeRemaining = timeRemaining;
    AnalyticsTracker.TrackSlotRefresh();
    OnPremiumMembershipStart(_timeRemaining);
  }
}
