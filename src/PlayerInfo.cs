/*
 * Character shop entry holding its UI parts and look; Select clears all highlights, then lets
 * PurchaseManager select or buy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour {

    public Image bg;
    public Image characterImage;
    public Material bodyMaterial;
    public GameObject ballEffect;

    public GameObject price, locker;

    public void Select() {
        PurchaseManager.Instance.DeselectAll();
        PurchaseManager.Instance.Select(this);
    }
}
