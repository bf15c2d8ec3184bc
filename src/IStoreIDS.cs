/// <summary>
/// Holds the string ids of store items shared by IStore, IStoreCredits and IStoreEvents: the
/// currency, remove-ads and characters 1 to 29. BUILD_ID is the prefix of market product ids.
/// </summary>
public class IStoreIDS
{
    public const string BUILD_ID = "com.ralvetro.dropple";
    /// <summary>
    /// Used as the item id. IStoreCredits builds the remove-ads market product id as BUILD_ID
    /// followed by this same text.
    /// </summary>
    public const string REMOVE_AD = ".removead";
    /// <summary>
    /// Id of the one virtual currency, which BuyWithVC deducts from.
    /// </summary>
    public const string VIRTUAL_CURRENCY = "vc";
    /// <summary>
    /// IStoreEvents grants one unit of this character at store initialization if it is not owned.
    /// </summary>
    public const string CHARACTER_1 = "char1";
    public const string CHARACTER_2 = "char2";
    public const string CHARACTER_3 = "char3";
    public const string CHARACTER_4 = "char4";
    public const string CHARACTER_5 = "char5";
    public const string CHARACTER_6 = "char6";
    public const string CHARACTER_7 = "char7";
    public const string CHARACTER_8 = "char8";
    public const string CHARACTER_9 = "char9";
    public const string CHARACTER_10 = "char10";
    public const string CHARACTER_11 = "char11";
    public const string CHARACTER_12 = "char12";
    public const string CHARACTER_13 = "char13";
    public const string CHARACTER_14 = "char14";
    public const string CHARACTER_15 = "char15";
    public const string CHARACTER_16 = "char16";
    public const string CHARACTER_17 = "char17";
    public const string CHARACTER_18 = "char18";
    public const string CHARACTER_19 = "char19";
    public const string CHARACTER_20 = "char20";
    public const string CHARACTER_21 = "char21";
    public const string CHARACTER_22 = "char22";
    public const string CHARACTER_23 = "char23";
    public const string CHARACTER_24 = "char24";
    public const string CHARACTER_25 = "char25";
    public const string CHARACTER_26 = "char26";
    public const string CHARACTER_27 = "char27";
    public const string CHARACTER_28 = "char28";
    public const string CHARACTER_29 = "char29";
}
