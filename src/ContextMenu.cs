/*
 * Singleton holding menu UI references that other scripts use, such as the tutorial hand and the
 * high-score holder. Awake shows the ruby balance from IStore. Start hides the last-game score
 * when no games have been played. HideMenu animates the menu away and calls back when done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class ContextMenu : MonoBehaviour {

    public static ContextMenu Instance;
    public Canvas UICanvas;
    public GameObject play, logoP1, logoP2, menu, tutorial, tutorialHand, hsHolder, hsIcon, gameOverScore;
    public CelebrationParticleSystem hsParticle;
    public Image UIRuby, UISound;
    public Text UIRubyBalance;

    // Use this for initialization
    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        UIRubyBalance.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();
    }

    void Start() {
        SoundManager.Instance.CheckSound();
        if(int.Parse(Stat.GetTotalGamePlayed())<=0) {
            gameOverScore.SetActive(false);
        }
    }

    public void HideMenu(Action<bool> isHidden) {
        StartCoroutine(Hiding((bool isDone) => {
            isHidden(isDone);
        }));
    }

    IEnumerator Hiding(Action<bool> isDone) {
        // All the animations start together and each lasts 0.5 s, so the single wait on PV.P5
        // covers all of them.
        StartCoroutine(Action.ZoomTo(Ball.Instance.ballMeshParent, PV.V_1_1_1, 0.5f));
        StartCoroutine(Action.FadeTo(ScoreManager.Instance.UIGameOverScore, -1, 0.5f));
        StartCoroutine(Action.FadeTo(ScoreManager.Instance.UIGameOverHighScore, -1, 0.5f));
        StartCoroutine(Action.FadeTo(logoP1, -1, 0.5f));
        StartCoroutine(Action.FadeTo(logoP2, -1, 0.5f));
        StartCoroutine(Action.FadeTo(play, -1, 0.5f));
        StartCoroutine(Action.Move(menu, new Vector2(0, -850), 0.5f));

        yield return PV.P5;

        // The callback runs before the objects are deactivated, in the same frame.
        isDone(true);
        menu.SetActive(false);
        logoP1.SetActive(false);
        logoP2.SetActive(false);
        // This deactivates the play button's parent, not just the button.
        play.transform.parent.gameObject.SetActive(false);
        ScoreManager.Instance.UIGameOverScore.gameObject.SetActive(false);
        ScoreManager.Instance.UIGameOverHighScore.gameObject.SetActive(false);
        yield return null;
    }
}
