/*
 * A single shared instance runs one modal overlay that shows either a loading progress bar or a
 * popup with a title, description, icon and button set chosen by TYPE. OpenPopUp turns on the
 * canvas, fades in the panel, sets the buttons and icon for the type, records CURRENT_ACTION and
 * zooms the popup in. Submit reads CURRENT_ACTION to decide what runs once ClosingPopUp has
 * finished, such as reloading gameplay, opening the store page, requesting a video ad or resuming.
 * The isClicked flag blocks repeated submits until a close callback clears it, and isOpened
 * decides whether closing plays its first zoom step.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class Notification : MonoBehaviour {

    /// <summary>
    /// Set only by the first Awake; later instances leave it pointing at the first one and are not
    /// destroyed.
    /// </summary>
    public static Notification Notify;

    // NOTIFICATION CANVAS
    public GameObject canvas;

    /// <summary>
    /// Written by OpenPopUp and read by Submit, so a submit always acts on the most recently opened
    /// popup type.
    /// </summary>
    public TYPE CURRENT_ACTION;
    public enum TYPE
    {
        ERROR,
        SUCCESS,
        RATE,
        REVIVAL,
        ERROR_REVIVAL,
        PAUSE
    }

    // PANELS
    public Image NotificationPanel;

    // NOTIFICATION UI COMPONENTS
    public Text UIPopUpTitle;
    public Text UIPopUpDescription;
    public GameObject UIParentPopUp;
    public GameObject UIRateImage;
    public GameObject UIRevivalImage;
    public GameObject UISuccessImage;
    public GameObject UIErrorImage;
    public GameObject UIPAUSEImage;
    /// <summary>
    /// Index 0 and 1 are used as a pair (REVIVAL, RATE) and index 2 as a lone button (SUCCESS,
    /// ERROR, ERROR_REVIVAL, PAUSE); buttonTexts uses the same indices, so both arrays need at
    /// least three entries.
    /// </summary>
    public GameObject[] buttons;
    public Text[] buttonTexts;

    // PROGRESS BAR
    public GameObject UIParentProgressBar;
    public GameObject UIProgressBarLoading;
    public Image UIProgressBarPanel;

    private void Awake() {
        if (Notify == null) {
            Notify = this;
        }
    }

    #region PROGRESS BAR

    /// <summary>
    /// The caller's callback gets true only after both zoom steps of ShowingProgressBar have run.
    /// </summary>
    public void ShowProgressBar(Action<bool> isShowing) {

        StartCoroutine(ShowingProgressBar(isShown => {

            isShowing(isShown);

        }));
    }

    /// <summary>
    /// Plays the progress bar's shrink sequence and turns off its parent, but leaves the canvas
    /// active.
    /// </summary>
    public void HideProgressBar() {

        StartCoroutine(HidingProgressBar());
    }

    #endregion

    #region POP UP

    /// <summary>
    /// Set by OpenPopUp and cleared at the end of ClosingPopUp; a close started while it is false
    /// skips the first zoom step.
    /// </summary>
    public bool isOpened = false;

    /// <summary>
    /// Opens the popup
    /// </summary>
    public void OpenPopUp(string title, string description, TYPE T) {

        isOpened = true;

        canvas.SetActive(true);

        StartCoroutine(Action.FadeTo(NotificationPanel, 0.9f, 0.2f));

        UIPopUpTitle.text = title;
        UIPopUpDescription.text = description;

        // Each case shows exactly one of the five icons and hides the other four, so icons from an
        // earlier popup never linger.
        switch (T) {

            case TYPE.SUCCESS:
                {

                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);

                    // Labels are looked up by the member's name through Localize instead of being
                    // hard-coded.
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));

                    CURRENT_ACTION = TYPE.SUCCESS;

                    UISuccessImage.SetActive(true);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIRateImage.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;

            case TYPE.ERROR:
                {

                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);

                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));

                    CURRENT_ACTION = TYPE.ERROR;

                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(true);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;

            case TYPE.ERROR_REVIVAL:
                {

                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);

                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));

                    CURRENT_ACTION = TYPE.ERROR_REVIVAL;

                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(true);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;

            case TYPE.REVIVAL:
                {

                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(false);

                    // REVIVAL and RATE show the two-button pair; Submit performs the type's action
                    // whichever control calls it.
                    buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                    buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));

                    CURRENT_ACTION = TYPE.REVIVAL;

                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(true);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.RATE:
                {

                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(false);

                    buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                    buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));

                    CURRENT_ACTION = TYPE.RATE;

                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(true);
                    UIPAUSEImage.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;
            // PAUSE sets its scale and panel alpha at once through ShowPopUpAtOnce instead of
            // starting the ShowingPopUp zoom.
            case TYPE.PAUSE:
                {

                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);

                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));

                    CURRENT_ACTION = TYPE.PAUSE;

                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(true);

                    // Resets the pause icon to full scale, since every other case hides it.
                    UIPAUSEImage.transform.localScale = PV.V_1_1_1;
                    ShowPopUpAtOnce();
                }
                break;
        }
    }

    /// <summary>
    /// Closes the popup without a call back
    /// </summary>
    public void ClosePopUp() {
        // When game time is frozen, Manage resumes it before the close animation is started.
        if (Time.timeScale == 0) {
            Manage.Instance.DoResume();
        }

        // The callback clears the pause flag and isClicked, so a close started here also
        // re-enables Submit.
        StartCoroutine(ClosingPopUp(isClosed => {

            GlobalData.isInPause = false;

            isClicked = false;
        }));
    }

    /// <summary>
    /// Closes the popup with a call back
    /// </summary>
    public void ClosePopUp(Action<bool> done) {

        // The caller's callback runs after the canvas has been turned off and receives true.
        StartCoroutine(ClosingPopUp(isClosed => {

            done(isClosed);

        }));
    }

    /// <summary>
    /// Guards Submit against double presses; every case's close callback sets it back to false.
    /// </summary>
    bool isClicked;
    public void Submit() {

        if (isClicked == false) {

            isClicked = true;

            switch (CURRENT_ACTION) {

                // SUCCESS and ERROR only close the popup and re-enable Submit.
                case TYPE.SUCCESS:
                    {

                        ClosePopUp(isClosed => {
                            isClicked = false;
                        });
                    }
                    break;

                case TYPE.ERROR:
                    {
                        ClosePopUp(isClosed => {
                            isClicked = false;
                        });
                    }
                    break;

                // After closing, the gameplay level is loaded again through Navigation.
                case TYPE.ERROR_REVIVAL:
                    {

                        ClosePopUp(isClosed => {

                            isClicked = false;

                            Navigation.Instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
                        });
                    }
                    break;

                // After closing, the store page is opened and the review prompt is marked as no
                // longer needed.
                case TYPE.RATE:
                    {

                        ClosePopUp(isClosed => {

                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dropple");

                            isClicked = false;

                            RateApp.isNeedToShow = false;
                        });
                    }
                    break;

                // After closing, the revival video ad is requested from AdScheme.
                case TYPE.REVIVAL:
                    {

                        ClosePopUp(isClosed => {

                            AdScheme.Instance.ShowVideoAd(VideoType.REVIVAL_OFFER);

                            isClicked = false;
                        });
                    }
                    break;
                case TYPE.PAUSE:
                    {

                        // PAUSE resumes before the close starts rather than in the callback, so
                        // the game is running again while the popup animates out.
                        Manage.Instance.DoResume();

                        ClosePopUp(isClosed => {

                            GlobalData.isInPause = false;

                            isClicked = false;
                        });
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the popup
    /// </summary>
    void ShowPopUpAtOnce() {

        canvas.SetActive(true);

        // Sets the panel colour's alpha directly through the Alpha extension, with no fade step.
        NotificationPanel.color = NotificationPanel.color.Alpha(220);

        UIParentPopUp.transform.localScale = PV.V_1_1_1;
    }

    #endregion

    #region CORUTINES

    /// <summary>
    /// Activates the Progress bar and shows
    /// </summary>
    IEnumerator ShowingProgressBar(Action<bool> isShown) {

        // The progress bar appears in steps: activate the canvas, fade the panel, zoom the loader
        // to VECTOR_1_P3, wait PV.P2, zoom to full scale, wait again, then report true.
        canvas.SetActive(true);

        StartCoroutine(Action.FadeTo(NotificationPanel, 0.9f, 0.2f));

        UIParentProgressBar.SetActive(true);

        StartCoroutine(Action.ZoomTo(UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));

        yield return PV.P2;

        StartCoroutine(Action.ZoomTo(UIProgressBarLoading, PV.V_1_1_1, 0.2f));

        yield return PV.P2;

        isShown(true);

    }

    /// <summary>
    /// Hides the progress bar
    /// </summary>
    IEnumerator HidingProgressBar() {

        // Reverses the show sequence: zoom to VECTOR_1_P3, wait, then shrink to zero while fading
        // the bar panel, wait, and deactivate the parent.
        StartCoroutine(Action.ZoomTo(UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));

        yield return PV.P2;

        StartCoroutine(Action.ZoomTo(UIProgressBarLoading, Vector3.zero, 0.2f));

        StartCoroutine(Action.FadeTo(UIProgressBarPanel, -0.1f, 0.2f));

        yield return PV.P2;

        UIParentProgressBar.SetActive(false);
    }

    /// <summary>
    /// Shows the PopUp
    /// </summary>
   IEnumerator ShowingPopUp() {

        // Two-step zoom: first to VECTOR_1_P3, then after PV.P2 to full scale; the method returns
        // without waiting for the second zoom.
        StartCoroutine(Action.ZoomTo(UIParentPopUp, PV.VECTOR_1_P3, 0.2f));

        yield return PV.P2;

        StartCoroutine(Action.ZoomTo(UIParentPopUp, PV.V_1_1_1, 0.2f));
    }

    /// <summary>
    /// Closes the PopUp
    /// </summary>
    IEnumerator ClosingPopUp(Action<bool> isClosed) {

        // Closing any popup by either overload clears the review prompt flag.
        RateApp.isNeedToShow = false;

        // ANIMATE POPUP ONLY IF IT'S OPEN
        if (isOpened == true) {
            StartCoroutine(Action.ZoomTo(UIParentPopUp, PV.VECTOR_1_P3, 0.2f));
        }

        yield return PV.P2;

        // The shrink to zero and the panel fade run whether or not the popup was open.
        StartCoroutine(Action.ZoomTo(UIParentPopUp, Vector3.zero, 0.2f));

        StartCoroutine(Action.FadeTo(NotificationPanel, -0.1f, 0.2f));

        yield return PV.P2;

        // The state is cleared and the canvas turned off before the callback runs, so a callback
        // that opens a new popup turns the canvas back on instead of having it hidden afterwards.
        isOpened = false;
        canvas.SetActive(false);

        isClosed(true);

        yield return null;
    }

    #endregion

}
