using UnityEngine;

/// <summary>
/// Gives rubies for the current offer, and offers to unlock a random character for 100 rubies.
/// </summary>
public class IncentiveService : MonoBehaviour {

    const int CHARACTER_PRICE = 100;

    public enum OFFERS {
        FREE_GIFT,
        FACEBOOK_INVITE,
        FACEBOOK_LIKE,
        FACEBOOK_SHARE
    }

    public static IncentiveService Instance;

    public GameObject fbOption, unlockCharacter;

    public OFFERS CURRENT_OFFER = OFFERS.FREE_GIFT;

    // Rubies given for each offer, in the order of OFFERS.
    public int[] rubies = { 10, 30, 20, 20 };

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    void Start() {
        CheckToUnlockCharacter();
    }

    public void DoCelebration() {
        IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, rubies[(int) CURRENT_OFFER]);
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        CURRENT_OFFER = OFFERS.FREE_GIFT;
    }

    public void UnlockCharacter() {
        if (IsAbleToUnlock()) {
            PurchaseManager.Instance.UnlockRandomCharacter();
        }
    }

    public void CheckToUnlockCharacter() {
        unlockCharacter.SetActive(IsAbleToUnlock());
    }

    bool IsAbleToUnlock() {
        return IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY) >= CHARACTER_PRICE && PurchaseManager.Instance.IsCharactersAvailable();
    }
}
