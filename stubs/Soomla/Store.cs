// Stand-in for the Soomla store (billing), not the real SDK: it keeps the catalogue and the balances
// (in PlayerPrefs), raises the store's events, and its market answers every purchase as unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
    public static class Singleton<T> where T : UnityEngine.Object
    {
        // The scene's component of type T.
        public static T Instance { get { return UnityEngine.Object.FindObjectOfType<T>(); } }
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class PurchaseWithMarket
    {
        /// <summary>
        /// The product id and price are dropped here, while the real class keeps them as the market
        /// item that the purchase goes through.
        /// </summary>
        public PurchaseWithMarket(string productId, double price) { }
    }

    public class VirtualItem
    {
        public string ID;
        /// <summary>
        /// The name and description are dropped; only the id is kept.
        /// </summary>
        public VirtualItem(string name, string description, string id) { ID = id; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string id) : base(name, description, id) { }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchasableVirtualItem(string name, string description, string id, PurchaseWithMarket purchaseType) : base(name, description, id) { }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public VirtualGood(string name, string description, string id, PurchaseWithMarket purchaseType) : base(name, description, id, purchaseType) { }
    }

    // A good owned once and for all: its balance is 0 or 1.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string id, PurchaseWithMarket purchaseType) : base(name, description, id, purchaseType) { }
    }

    public class VirtualCurrencyPack { }

    public class VirtualCategory { }

    public static class StoreEvents
    {
        public delegate void Action();

        public static event Action OnSoomlaStoreInitialized, OnRestoreTransactionsStarted;
        public static event System.Action<PurchasableVirtualItem> OnItemPurchaseStarted, OnMarketPurchaseCancelled;
        public static event System.Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event System.Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event System.Action<int> OnUnexpectedStoreError;
        public static event System.Action<bool> OnRestoreTransactionsFinished;

        internal static void Initialized() { OnSoomlaStoreInitialized?.Invoke(); }
        internal static void PurchaseStarted(PurchasableVirtualItem item) { OnItemPurchaseStarted?.Invoke(item); }
        internal static void Purchased(PurchasableVirtualItem item, string payload) { OnItemPurchased?.Invoke(item, payload); }
        internal static void Cancelled(PurchasableVirtualItem item) { OnMarketPurchaseCancelled?.Invoke(item); }
        internal static void BalanceChanged(VirtualCurrency currency, int balance, int amountAdded) { OnCurrencyBalanceChanged?.Invoke(currency, balance, amountAdded); }
        internal static void RestoreStarted() { OnRestoreTransactionsStarted?.Invoke(); }
        internal static void RestoreFinished(bool success) { OnRestoreTransactionsFinished?.Invoke(success); }

        internal static void Clear()
        {
            OnSoomlaStoreInitialized = OnRestoreTransactionsStarted = null;
            OnItemPurchaseStarted = OnMarketPurchaseCancelled = null;
            OnItemPurchased = null;
            OnCurrencyBalanceChanged = null;
            OnUnexpectedStoreError = null;
            OnRestoreTransactionsFinished = null;
        }
    }

    public static class SoomlaStore
    {
        internal static Dictionary<string, VirtualItem> catalogue;

        public static bool Initialized { get { return catalogue != null; } }

        /// <summary>
        /// The market's answer to a purchase: false, unpaid. Only test code replaces it.
        /// </summary>
        public static Func<PurchasableVirtualItem, bool> MarketPays = item => false;

        /// <summary>
        /// Only currencies and goods enter the catalogue. The version, currency packs and
        /// categories are never read, while the real store sets them all up.
        /// </summary>
        public static void Initialize(IStoreAssets assets)
        {
            catalogue = new Dictionary<string, VirtualItem>();
            foreach (VirtualItem item in assets.GetCurrencies()) catalogue[item.ID] = item;
            foreach (VirtualItem item in assets.GetGoods()) catalogue[item.ID] = item;
            Console.WriteLine("[Store] ready with " + catalogue.Count + " items");
            StoreEvents.Initialized();
        }

        // This market holds no purchase to restore.
        public static void RestoreTransactions()
        {
            StoreEvents.RestoreStarted();
            Console.WriteLine("[Store] nothing to restore");
            StoreEvents.RestoreFinished(true);
        }

        internal static void Reset()
        {
            catalogue = null;
            MarketPays = item => false;
            StoreEvents.Clear();
        }
    }

    public static class StoreInventory
    {
        const string BALANCE_KEY = "soomla_balance_";

        public static int GetItemBalance(string itemId)
        {
            Find(itemId);
            return PlayerPrefs.GetInt(BALANCE_KEY + itemId);
        }

        public static void GiveItem(string itemId, int amount) { Change(itemId, amount); }

        public static void TakeItem(string itemId, int amount) { Change(itemId, -amount); }

        /// <summary>
        /// A market item: purchase started, then the market's answer, paid or cancelled.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            // Every event here is raised before BuyItem returns, whereas the real store hears the
            // market's answer later and raises the events then.
            PurchasableVirtualItem item = (PurchasableVirtualItem)Find(itemId);
            StoreEvents.PurchaseStarted(item);
            if (!SoomlaStore.MarketPays(item))
            {
                Console.WriteLine("[Store] the market purchase of " + itemId + " was not paid");
                StoreEvents.Cancelled(item);
                return;
            }
            GiveItem(itemId, 1);
            StoreEvents.Purchased(item, string.Empty);
        }

        /// <summary>
        /// An unknown id, or a store not yet initialized, throws KeyNotFoundException here, where
        /// the real inventory throws its own VirtualItemNotFoundException.
        /// </summary>
        static VirtualItem Find(string itemId)
        {
            VirtualItem item;
            if (SoomlaStore.catalogue == null || !SoomlaStore.catalogue.TryGetValue(itemId, out item))
                throw new KeyNotFoundException("No store item " + itemId);
            return item;
        }

        static void Change(string itemId, int amount)
        {
            VirtualItem item = Find(itemId);
            int balance = item is LifetimeVG ? (amount > 0 ? 1 : 0) : GetItemBalance(itemId) + amount;
            PlayerPrefs.SetInt(BALANCE_KEY + itemId, balance);
            if (item is VirtualCurrency currency) StoreEvents.BalanceChanged(currency, balance, amount);
        }
    }
}
