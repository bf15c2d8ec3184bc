/*
 * Handles Soomla store events. Start subscribes the handlers and initializes the store with
 * IStoreCredits if it isn't already. The handlers start ads, grant the first character, refresh
 * balances and unlocks, and show progress bars and result popups. Restore events are subscribed
 * separately through InitializeRestoreTransactionEvents, which IStore.Restore calls before
 * restoring.
 */
using static Notification;
using Soomla.Store;
using System;
using UnityEngine;

public class IStoreEvents : MonoBehaviour
{
    static bool isRestoreTransactionInitialized;
    void Start()
    {
        // Handlers are attached before Initialize, so the initialized event that follows reaches
        // OnSoomlaStoreInitialized.
        StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
        StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
        StoreEvents.OnItemPurchased += OnItemPurchased;
        StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new IStoreCredits());
        }
    }

    public void InitializeRestoreTransactionEvents()
    {
        // The flag is static, so however often Restore is called, the restore handlers are
        // attached once. Each restore then shows one progress bar and one popup.
        if (!isRestoreTransactionInitialized)
        {
            isRestoreTransactionInitialized = true;
            StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
            StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
        }
    }
    void OnSoomlaStoreInitialized()
    {
        // Ads start here because AdService.Init reads remove-ads ownership, which IStore reports
        // as false until the store is initialized. CheckToRemoveAd then hides the banner if
        // remove-ads is owned.
        AdService.Instance.Init();
        AdService.CheckToRemoveAd();
        ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();

        /*Give character 1 if hasn't*/
        if (!IStore.IsPurchased(IStoreIDS.CHARACTER_1))
        {
            // Character 1 is granted at each start when its balance is not 1. For example, a new
            // install with balance 0 gets one unit.
            IStore.Give(IStoreIDS.CHARACTER_1,
             1);
        }

        if (IncentiveService.Instance != null)
        {
            IncentiveService.Instance.CheckToUnlockCharacter();
        }
    }
    void OnItemPurchaseStarted(PurchasableVirtualItem pv)
    {
        if (pv.ID == IStoreIDS.REMOVE_AD)
        {
            // Only a remove-ads purchase shows the progress bar, and its callback does nothing.
            // The purchased, cancelled and error handlers hide the bar.
            Notify.ShowProgressBar((p) => { });
        }
    }

    void OnItemPurchased(PurchasableVirtualItem pv, string s)
    {
        Notify.HideProgressBar();
        if (pv.ID == IStoreIDS.REMOVE_AD)
        {
            AdService.CheckToRemoveAd();
            Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.removed_all_ad)), TYPE.SUCCESS);
        }
    }

    private void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded)
    {
        // Every currency change refreshes the purchase UI and rechecks character unlocks.
        PurchaseManager.Instance.UpdateBalance();

        if (IncentiveService.Instance != null)
        {
            IncentiveService.Instance.CheckToUnlockCharacter();
        }
    }

    void OnRestoreTransactionsStarted()
    {
        Notify.ShowProgressBar((p) => { });
    }

    void OnMarketPurchaseCancelled(PurchasableVirtualItem pv)
    {
        Notify.HideProgressBar();
        Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), TYPE.ERROR);
    }

    void OnRestoreTransactionsFinished(bool success)
    {
        Notify.HideProgressBar();
        if (success)
        {
            Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.restored_all_items)), TYPE.SUCCESS);
        }
        else
        {
            Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_restore_purchase)), TYPE.ERROR);
        }
        // Runs after either outcome, so owned items and ad state are refreshed.
        PurchaseManager.Instance.CheckItems();
        AdService.CheckToRemoveAd();
    }

    void OnUnexpectedStoreError(int error)
    {
        Notify.HideProgressBar();
        // The error code is not used, and the user sees the same popup as for a cancelled
        // purchase.
        Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), TYPE.ERROR);
    }
}
