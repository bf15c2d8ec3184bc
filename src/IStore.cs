/*
 * Static wrapper over the Soomla store inventory that the game uses for ownership checks,
 * balances, purchases, grants and restores.
 */
using static Notification;
using Soomla;
using Soomla.Store;
using System;
using UnityEngine;

public class IStore : MonoBehaviour
{
    public static bool IsPurchased(string id)
    {
        // Before the store is initialized, every item reads as not owned.
        if (!SoomlaStore.Initialized)
            return false;
        // An item counts as owned only when its balance is exactly 1.
        return StoreInventory.GetItemBalance(id) == 1 ? true : false;
    }

    public static void Buy(string id)
    {
        try
        {
            StoreInventory.BuyItem(id);
        }
        catch (Exception)
        {
            // Hides the progress bar a remove-ads purchase start may have shown, then reports the
            // failure.
            Notify.HideProgressBar();
            Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), TYPE.ERROR);
        }
    }
    public static void BuyWithVC(string id, int totalCurrency)
    {
        // Grants one unit of the item first, then deducts totalCurrency from the virtual currency.
        StoreInventory.GiveItem(id, 1);
        Take(IStoreIDS.VIRTUAL_CURRENCY, totalCurrency);
    }
    public static void Give(string id, int amount)
    {
        StoreInventory.GiveItem(id, amount);
    }
    public static void Take(string id, int amount)
    {
        StoreInventory.TakeItem(id, amount);
    }
    public static int GetBalance(string id)
    {
        // Reads 0 until the store is initialized.
        if (!SoomlaStore.Initialized)
            return 0;
        return StoreInventory.GetItemBalance(id);
    }
    public static void Restore()
    {
        // Restore handlers are attached before the restore starts, so its started and finished
        // events are caught.
        Singleton<IStoreEvents>.Instance.InitializeRestoreTransactionEvents();
        SoomlaStore.RestoreTransactions();
    }
}
