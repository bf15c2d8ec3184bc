/*
 * Defines the store's assets for Soomla: one virtual currency, a lifetime remove-ads good and 28
 * lifetime character goods. Each good is sold through the platform market at 0.99. IStoreEvents
 * passes an instance to SoomlaStore.Initialize, which reads the version and the currency, good,
 * pack and category lists below. Item ids come from IStoreIDS, so the same strings serve IStore
 * lookups.
 */
using Soomla.Store;

public class IStoreCredits : IStoreAssets
{
    /// <summary>
    /// The currency's item id is IStoreIDS.VIRTUAL_CURRENCY, the id that IStore.GetBalance and
    /// BuyWithVC use for the in-game balance. Its description is empty.
    /// </summary>
    public static VirtualCurrency VIRTUAL_CURRENCY = new VirtualCurrency("Crrency", string.Empty, IStoreIDS.VIRTUAL_CURRENCY);
    /// <summary>
    /// A lifetime good stays owned once bought, which fits IStore.IsPurchased testing for a balance
    /// of exactly 1. The market product id is BUILD_ID followed by ".removead", the same text as
    /// the item id IStoreIDS.REMOVE_AD.
    /// </summary>
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG("No Ads", "No More Ads!", IStoreIDS.REMOVE_AD, new PurchaseWithMarket(IStoreIDS.BUILD_ID + ".removead" , 0.99));

    /// <summary>
    /// Each character is a lifetime good with item id IStoreIDS.CHARACTER_n and market product id
    /// BUILD_ID + "char" + n. The int is appended as text, so n = 1 gives BUILD_ID directly
    /// followed by "char1".
    /// </summary>
    public static VirtualGood CHAR_1 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_1, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 1, 0.99));
    public static VirtualGood CHAR_2 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_2, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 2, 0.99));
    public static VirtualGood CHAR_3 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_3, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 3, 0.99));
    public static VirtualGood CHAR_4 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_4, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 4, 0.99));
    public static VirtualGood CHAR_5 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_5, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 5, 0.99));
    public static VirtualGood CHAR_6 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_6, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 6, 0.99));
    public static VirtualGood CHAR_7 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_7, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 7, 0.99));
    public static VirtualGood CHAR_8 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_8, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 8, 0.99));
    public static VirtualGood CHAR_9 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_9, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 9, 0.99));
    /// <summary>
    /// From 10 on the number has two digits: n = 10 gives the suffix "char10", matching
    /// IStoreIDS.CHARACTER_10.
    /// </summary>
    public static VirtualGood CHAR_10 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_10, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 10, 0.99));
    public static VirtualGood CHAR_11 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_11, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 11, 0.99));
    public static VirtualGood CHAR_12 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_12, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 12, 0.99));
    public static VirtualGood CHAR_13 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_13, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 13, 0.99));
    public static VirtualGood CHAR_14 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_14, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 14, 0.99));
    public static VirtualGood CHAR_15 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_15, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 15, 0.99));
    public static VirtualGood CHAR_16 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_16, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 16, 0.99));
    public static VirtualGood CHAR_17 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_17, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 17, 0.99));
    public static VirtualGood CHAR_18 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_18, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 18, 0.99));
    public static VirtualGood CHAR_19 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_19, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 19, 0.99));
    public static VirtualGood CHAR_20 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_20, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 20, 0.99));
    public static VirtualGood CHAR_21 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_21, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 21, 0.99));
    public static VirtualGood CHAR_22 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_22, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 22, 0.99));
    public static VirtualGood CHAR_23 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_23, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 23, 0.99));
    public static VirtualGood CHAR_24 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_24, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 24, 0.99));
    public static VirtualGood CHAR_25 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_25, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 25, 0.99));
    public static VirtualGood CHAR_26 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_26, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 26, 0.99));
    public static VirtualGood CHAR_27 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_27, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 27, 0.99));
    /// <summary>
    /// The last character good defined here is number 28.
    /// </summary>
    public static VirtualGood CHAR_28 = new LifetimeVG("Character", string.Empty, IStoreIDS.CHARACTER_28, new PurchaseWithMarket(IStoreIDS.BUILD_ID + "char" + 28, 0.99));

    /// <summary>
    /// The version reported to Soomla for this asset set. It is a fixed value, so it changes only
    /// when edited here.
    /// </summary>
    public int GetVersion()
    {
        return 4;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        // A single currency, which BuyWithVC pays from.
        return new VirtualCurrency[]  { VIRTUAL_CURRENCY     };
    }

    public VirtualGood[] GetGoods()
    {
        // Remove-ads comes first, then characters 1 to 28 in order, 29 entries in all.
        return new VirtualGood[]  { NO_ADS_LTVG
            ,CHAR_1
            ,CHAR_2
            ,CHAR_3
            ,CHAR_4
            ,CHAR_5
            ,CHAR_6
            ,CHAR_7
            ,CHAR_8
            ,CHAR_9
            ,CHAR_10
            ,CHAR_11
            ,CHAR_12
            ,CHAR_13
            ,CHAR_14
            ,CHAR_15
            ,CHAR_16
            ,CHAR_17
            ,CHAR_18
            ,CHAR_19
            ,CHAR_20
            ,CHAR_21
            ,CHAR_22
            ,CHAR_23
            ,CHAR_24
            ,CHAR_25
            ,CHAR_26
            ,CHAR_27
            ,CHAR_28	};
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        // Returns an empty array rather than null: no currency packs are sold.
        return new VirtualCurrencyPack[] { };
    }


    public VirtualCategory[] GetCategories()
    {
        // Returns an empty array rather than null: no categories are defined.
        return new VirtualCategory[] { };
    }
}
