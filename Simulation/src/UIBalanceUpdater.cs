/*
 * Keeps two labels showing the injected wallet's soft and hard currency counts by listening for
 * wallet change notifications.
 */
using UnityEngine;
using Svelto.SignalChain;
using Svelto.IoC;

public sealed class UIBalanceUpdater : MonoBehaviour
{
    public UILabel softCurrencyLabel;
    public UILabel hardCurrencyLabel;


    [Inject]
    public Mothership.IWallet wallet
    {
        private get;
        set;
    }

    void Start()
    {
        // The listener is added in Start and removed in OnDestroy, so the wallet holds no callback
        // into a destroyed object.
        wallet.AddWalletChangedListener(OnWalletChange);
    }

    void OnDestroy()
    {
        wallet.RemoveWalletChangedListener(OnWalletChange);
    }

    void OnWalletChange(uint softCurrencyCount, uint hardCurrencyCount)
    {
        // Either label may be left unassigned; that count is then skipped.
        if (softCurrencyLabel != null)
        {
            softCurrencyLabel.text = softCurrencyCount.ToString();
        }
        if (hardCurrencyLabel != null)
        {
            hardCurrencyLabel.text = hardCurrencyCount.ToString();
        }
    }
}
