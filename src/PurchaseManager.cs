/*
 * A persistent singleton tracks the character in use, applies its material and effect to the ball,
 * and fills the shop screen with entries. Ownership and the saved choice are both keyed by object
 * name: the last pick is stored in PlayerPrefs and checked against IStore purchases. When level 0
 * loads it reapplies the saved character, and when the "Purchase" level loads it refreshes the
 * balance and builds entries. Select reselects an owned entry, buys an unowned one for 100, or
 * restores highlights and plays an error cue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PurchaseManager : MonoBehaviour {

    private const string ITEM_HOLDER_TAG = "UICharacterItemHolder";

    private const string LAST_PLAYER_KEY = "p_LastPlayer";
    private const string BALANCE_TAG = "Balance";

    public static PurchaseManager Instance;

    /// <summary>
    /// The first instance survives scene loads; any later copy destroys its own GameObject.
    /// </summary>
    void Awake() {
        if (Instance == null) {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        } else {
            Destroy(gameObject);
        }
    }

    void Start() {
        GetItem();
    }

    public Sprite selectedSprite, deselectedSprite;

    public GameObject[] itemPrefabs, currentItems;
    public GameObject currentActiveItem;

    GameObject balanceInfoParent;
    GameObject itemHolder, balanceInfo, removeAd;

    List<int> randomCharacterUniquelist = new List<int>();

    /// <summary>
    /// Runs after each scene load, so the ball look and shop entries are refreshed per scene.
    /// </summary>
    void OnLevelWasLoaded() {
        if (Application.loadedLevel == 0) {
            GetItem();
        }

        if (Application.loadedLevelName == "Purchase") {
            GetBalance();
            LoadItems();
        }
    }

    public void CheckToHideRemoveAd() {
        // The lookup runs only while removeAd is unset; once found, it is cached and not searched
        // again.
        if(removeAd == null && IStore.IsPurchased(".removead")) {

            removeAd = GameObject.Find("RemoveAd");

            if(removeAd != null) {
                removeAd.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Needs currentItems from LoadItems. Each entry is reset to locked and unhighlighted, then
    /// unlocked if owned and highlighted if it is the saved one.
    /// </summary>
    public void CheckItems() {
        if (Application.loadedLevelName == "Purchase") {

            for (int i = 0; i < currentItems.Length; i++) {

                PlayerInfo info = currentItems[i].GetComponent<PlayerInfo>();

                Lock(info);

                if (IStore.IsPurchased(currentItems[i].name)) {
                    Unlock(info);
                }

                if (currentItems[i].name == GetLastPlayerName()) {
                    info.bg.sprite = selectedSprite;
                }
            }
        }
    }

    public void LoadItems() {

        CheckToHideRemoveAd();

        if (itemHolder == null) {
            itemHolder = GameObject.FindGameObjectWithTag(ITEM_HOLDER_TAG);
        }

        // Rebuilt on every shop load. Names are copied from the prefabs because Instantiate
        // appends "(Clone)", which would break the name-based purchase and saved-name checks.
        currentItems = new GameObject[itemPrefabs.Length];

        for (int j = 0; j < itemPrefabs.Length; j++) {

            GameObject item = Instantiate(itemPrefabs[j]);
            item.name = itemPrefabs[j].name;
            item.transform.parent = itemHolder.transform;
            // The local scale is reset after reparenting under the holder.
            item.transform.localScale = PV.V_1_1_1;

            PlayerInfo info = item.GetComponent<PlayerInfo>();

            Lock(info);

            if (IStore.IsPurchased(item.name)) {
                Unlock(info);
            }

            if (item.name == GetLastPlayerName()) {
                Select(item.GetComponent<PlayerInfo>());
            }

            currentItems[j] = item;
        }
    }

    /// <summary>
    /// With no saved name, the first prefab is applied; otherwise the prefab whose name matches. If
    /// a saved name matches no prefab, nothing is applied.
    /// </summary>
    void GetItem() {

        for (int i = 0; i < itemPrefabs.Length; i++) {

            GameObject item = itemPrefabs[i];

            if (GetLastPlayerName() == string.Empty) {
                Spawn(itemPrefabs[i]);
                break;
            }

            if (item.name == GetLastPlayerName()) {
                Spawn(item);
                break;
            }

        }
    }

    /// <summary>
    /// Stores the prefab itself, not an instance, as the active item.
    /// </summary>
    void Spawn(GameObject item) {
        currentActiveItem = item;

        PlayerInfo info = currentActiveItem.GetComponent<PlayerInfo>();

        // SET MATERIAL
        Ball.Instance.meshRenderer.material = info.bodyMaterial;

        // SPAWN EFFECT
        SpawnBallEffect(info);
    }

    void SpawnBallEffect(PlayerInfo info) {

        // The previous effect is destroyed so the ball carries only one effect.
        if (Ball.Instance.ballEffect != null)
            Destroy(Ball.Instance.ballEffect);

        // Attached as a child of the ball with zero offset, no rotation and unit scale.
        GameObject effect = Instantiate(info.ballEffect);
        effect.transform.parent = Ball.Instance.transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
        effect.transform.localScale = PV.V_1_1_1;

        Ball.Instance.ballEffect = effect;
    }

    public void GetBalance() {

        if (balanceInfo == null) {
            balanceInfo = GameObject.FindGameObjectWithTag(BALANCE_TAG);
        }

        if (balanceInfo != null)
            balanceInfo.GetComponent<Text>().text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();

        // Caches the StarInfo object whose Holder animator Select triggers when funds are short.
        if (balanceInfoParent == null)
            balanceInfoParent = GameObject.FindGameObjectWithTag("StarInfo");
    }

    /* GET THE BALANCE */
    public void UpdateBalance() {

        // On level 0 the context menu's balance text is updated; on the shop screen the update
        // goes through GetBalance.
        if (Application.loadedLevel == 0) {
            ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();
        } else if (Application.loadedLevelName == "Purchase") {
            GetBalance();
        }
    }

    // SAVE / LOAD USE PLAYER
    void SaveLastPlayerName(PlayerInfo playerInfo) {
        // Stores the object name, which matches prefab names because LoadItems copies them onto
        // instances.
        PlayerPrefs.SetString(LAST_PLAYER_KEY, playerInfo.gameObject.name);
    }

    string GetLastPlayerName() {
        return PlayerPrefs.GetString(LAST_PLAYER_KEY);
    }

    public void Select(PlayerInfo info) {

        // sel
        if (IStore.IsPurchased(info.gameObject.name)) {

            info.bg.sprite = selectedSprite;
            Unlock(info);
            SaveLastPlayerName(info);
        } 
        // unsel
        else if (IStore.GetBalance("vc") >= 100) {
            // The price is fixed at 100, and a balance of exactly 100 qualifies while 99 falls to
            // the error branch.
            IStore.BuyWithVC(info.gameObject.name, 100);
            info.bg.sprite = selectedSprite;

            // SPAWN
            Unlock(info);
            SaveLastPlayerName(info);

            // SUCCESS CELEBRATE
            SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        } else {
            // ERROR: PlayerInfo.Select deselected all, so the player in use is shown selected again.
            CheckItems();
            SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughRuby);
            // Fires the "isTrigger" animation on the balance display found in GetBalance.
            balanceInfoParent.transform.Find("Holder").gameObject.GetComponent<Animator>().SetTrigger("isTrigger");
        }
    }

    /// <summary>
    /// Changes only the background sprites; the lock and price state stay as they are.
    /// </summary>
    public void DeselectAll() {
        for (int j = 0; j < currentItems.Length; j++) {

            GameObject item = currentItems[j];

            item.GetComponent<PlayerInfo>().bg.sprite = deselectedSprite;
        }
    }

    /// <summary>
    /// Draws indices until one names an unowned prefab other than index 0, then buys it for 100,
    /// saves it as the last player and applies it to the ball through GetItem.
    /// </summary>
    public GameObject UnlockRandomCharacter() {

        bool found = false;

        while (!found) {

            int index = GameBehaviour.UniqueRandomNumber(itemPrefabs.Length, randomCharacterUniquelist);

            GameObject item = itemPrefabs[index];

            if (!IStore.IsPurchased(item.name)) {

                if (index != 0) { // Ignore the first one

                    IStore.BuyWithVC(item.name, 100);
                    SaveLastPlayerName (item.GetComponent<PlayerInfo> ());
                    GetItem();

                    found = true;

                    return item;
                }
            }


        }
        return null;
    }

    /// <summary>
    /// Returns true as soon as any prefab name is not purchased.
    /// </summary>
    public bool IsCharactersAvailable() {
        for (int i = 0; i < itemPrefabs.Length; i++) {

            GameObject item = itemPrefabs[i];

            if (!IStore.IsPurchased(item.name)) {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Hides the lock and price; the character image stays visible in both locked and unlocked
    /// states.
    /// </summary>
    void Unlock(PlayerInfo info) {
        info.locker.SetActive(false);
        info.price.SetActive(false);
        info.characterImage.gameObject.SetActive(true);
    }

    /* LOCK BODY*/
     void Lock(PlayerInfo info) {
        info.bg.sprite = deselectedSprite;
        info.locker.SetActive(true);
        info.price.SetActive(true);
        info.characterImage.gameObject.SetActive(true);
    }
}
