using System;
using Mothership;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The player's robot points (soft currency) and galaxy cash (hard currency). Every change tells
/// the listeners the new soft and hard amounts; a refresh loads both from the server, as the
/// wallet does once built.
/// </summary>
internal sealed class Wallet : IWallet, IDependencyAware
{
    void IDependencyAware.OnDependenciesInjected()
    {
        RefreshBalance();
    }

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    public void AddWalletChangedListener(Action<uint, uint> listener)
    {
        _onWalletChanged += listener;
    }

    public void RemoveWalletChangedListener(Action<uint, uint> listener)
    {
        _onWalletChanged -= listener;
    }

    public void AddBalance(Balance balance)
    {
        _balance.softCurrency += balance.softCurrency;
        _balance.hardCurrency += balance.hardCurrency;
        Changed();
    }

    public void SetBalance(Balance balance)
    {
        _balance = balance;
        Changed();
    }

    public void SetRPBalance(uint softCurrency)
    {
        _balance.softCurrency = softCurrency;
        Changed();
    }

    public void SetGCBalance(uint hardCurrency)
    {
        _balance.hardCurrency = hardCurrency;
        Changed();
    }

    public void RefreshBalance(Action onRefreshed)
    {
        IProgressObservable request = RequestFactory.Create<IProgressObservable, bool>(true);
        request.SetAnswer(new ServiceAnswer<uint[]>(delegate(uint[] amounts)
        {
            SetBalance(new Balance(amounts[0], amounts[1]));
            if (onRefreshed != null)
                onRefreshed();
        }, delegate(ServiceBehaviour behaviour) { ErrorWindow.ShowStandardErrorWindow(behaviour); }));
        request.Execute();
    }

    public void RefreshBalance()
    {
        RefreshBalance(null);
    }

    public Balance GetCurrentBalance()
    {
        return _balance;
    }

    void Changed()
    {
        _onWalletChanged(_balance.softCurrency, _balance.hardCurrency);
    }

    Action<uint, uint> _onWalletChanged = delegate { };
    Balance _balance;
}
