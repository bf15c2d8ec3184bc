/*
 * Runs the revival countdown: while enabled, the fill drops by a fifth per second, so from 1 it
 * empties in five seconds and then closes the popup. Disabling resets it to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class Revival : MonoBehaviour {

    public Image full;

    bool isOpened;

    float fillAmount = 1;

    void OnEnable() {
        isOpened = true;
    }

    void Update() {

        if (isOpened) {
            fillAmount -= Time.deltaTime / 5;
        }
        full.fillAmount = fillAmount;

        if (fillAmount < 0 && isOpened) {

            isOpened = false; // SET CLOSED TO TRUE

            Notification.Notify.ClosePopUp();
        }
    }

    void OnDisable() {

        isOpened = false;

        full.fillAmount = 1;    // RESET ONCE HIDDEN

        fillAmount = 1; // RESET ONCE HIDDEN
    }

}
