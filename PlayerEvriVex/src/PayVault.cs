/*
 * Defines an abstract vault that holds a coin balance and a list of items. Subclasses supply
 * Coins, Items and the asynchronous operations, and each operation reports through a success
 * callback and an error callback. Has, First and Count work only on the Items already held,
 * scanning them in order and comparing ItemKey with string equality. The shorter overloads forward
 * to the full abstract methods with a null error callback.
 */
using System.Collections.Generic;

namespace PlayerEvriVex
{
    public abstract class PayVault
    {
        public abstract int Coins { get; }

        /// <summary>
        /// Has, First and Count read this property again on every loop pass, so the subclass getter
        /// runs for each bound check and each comparison.
        /// </summary>
        public abstract VaultItem[] Items { get; }

        public abstract void Refresh(Callback successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void ReadHistory(uint page, uint pageSize, Callback<PayVaultHistoryEntry[]> successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void Credit(uint coinAmount, string reason, Callback successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void Debit(uint coinAmount, string reason, Callback successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void Consume(VaultItem[] items, Callback successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void Buy(bool storeItems, BuyItemInfo[] items, Callback successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void Give(BuyItemInfo[] items, Callback successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void GetBuyCoinsInfo(string provider, Dictionary<string, string> purchaseArguments, Callback<Dictionary<string, string>> successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void GetBuyDirectInfo(string provider, Dictionary<string, string> purchaseArguments, BuyItemInfo[] items, Callback<Dictionary<string, string>> successCallback, Callback<PlayerIOError> errorCallback);

        public abstract void UseBuyInfo(string provider, Dictionary<string, string> providerArguments, Callback<Dictionary<string, string>> successCallback, Callback<PlayerIOError> errorCallback);

        /// <summary>
        /// Stops at the first item whose ItemKey equals itemKey and returns true. An empty array
        /// gives false. A null itemKey matches items whose ItemKey is null, because string ==
        /// treats two nulls as equal.
        /// </summary>
        public bool Has(string itemKey)
        {
            for (int i = 0; i != Items.Length; i++)
            {
                if (Items[i].ItemKey == itemKey)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the earliest match in array order, or null when nothing matches. For example,
        /// with keys [a, b, a], First("a") returns the element at index 0.
        /// </summary>
        public VaultItem First(string itemKey)
        {
            for (int i = 0; i != Items.Length; i++)
            {
                if (Items[i].ItemKey == itemKey)
                {
                    return Items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Counts every match rather than stopping at the first. With keys [a, b, a], Count("a")
        /// gives 2 and Count("c") gives 0.
        /// </summary>
        public int Count(string itemKey)
        {
            int count = 0;
            for (int i = 0; i != Items.Length; i++)
            {
                if (Items[i].ItemKey == itemKey)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// This overload and each one after it pass null as the error callback to the abstract
        /// method of the same name. What happens on failure with a null error callback depends on
        /// the subclass.
        /// </summary>
        public void Refresh(Callback successCallback)
        {
            Refresh(successCallback, null);
        }

        public void ReadHistory(uint page, uint pageSize, Callback<PayVaultHistoryEntry[]> successCallback)
        {
            ReadHistory(page, pageSize, successCallback, null);
        }

        public void Credit(uint coinAmount, string reason, Callback successCallback)
        {
            Credit(coinAmount, reason, successCallback, null);
        }

        public void Debit(uint coinAmount, string reason, Callback successCallback)
        {
            Debit(coinAmount, reason, successCallback, null);
        }

        public void Consume(VaultItem[] items, Callback successCallback)
        {
            Consume(items, successCallback, null);
        }

        public void Buy(bool storeItems, BuyItemInfo[] items, Callback successCallback)
        {
            Buy(storeItems, items, successCallback, null);
        }

        public void Give(BuyItemInfo[] items, Callback successCallback)
        {
            Give(items, successCallback, null);
        }

        public void GetBuyCoinsInfo(string provider, Dictionary<string, string> purchaseArguments, Callback<Dictionary<string, string>> successCallback)
        {
            GetBuyCoinsInfo(provider, purchaseArguments, successCallback, null);
        }

        public void GetBuyDirectInfo(string provider, Dictionary<string, string> purchaseArguments, BuyItemInfo[] items, Callback<Dictionary<string, string>> successCallback)
        {
            GetBuyDirectInfo(provider, purchaseArguments, items, successCallback, null);
        }

        public void UseBuyInfo(string provider, Dictionary<string, string> providerArguments, Callback<Dictionary<string, string>> successCallback)
        {
            UseBuyInfo(provider, providerArguments, successCallback, null);
        }

        /// <summary>
        /// Protected, so only subclasses can create an instance.
        /// </summary>
        protected PayVault()
        {
        }
    }
}
