/*
 * Keeps the game's sound switch: a PlayerPrefs flag, where 0 or a missing key means on, is read at
 * start, mirrored in the static isSound and shown by swapping the menu icon sprite. PlaySound
 * checks it before each effect, and ToggleSound flips and saves it and tells the caller the new
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
    const string IS_SOUND = "isSound";

    public static SoundManager Instance;

    public AudioSource bgSound, button, ruby, gameOver, freeze, bounce, celebrate, notEnoughRuby;

    public Sprite soundOnSprite, soundOffSprite;

    public static bool isSound;

    void Awake () {
        if (Instance == null) {
            Instance = this;
        }
    }

    void Start () {
        CheckSound();
    }

    public void CheckSound() {
        // A missing key reads as 0, so sound starts on for a new player.
        if (PlayerPrefs.GetInt(IS_SOUND) == 0) {
            isSound = true;
            ContextMenu.Instance.UISound.sprite = soundOnSprite;
            PlayBGSound();
        } else {
            isSound = false;
            ContextMenu.Instance.UISound.sprite = soundOffSprite;
            bgSound.Stop();
        }
    }

    public void PlayBGSound() {
        // Guarded so a repeated call does not restart the music from the beginning.
        if (!bgSound.isPlaying) {
            bgSound.Play();
        }
    }

    public void ToggleSound(System.Action<bool> isSoundOn) {
        if (isSound) {
            isSound = false;
            PlayerPrefs.SetInt(IS_SOUND, 1);
            ContextMenu.Instance.UISound.sprite = soundOffSprite;
            bgSound.Stop();
            isSoundOn(false);
        } else {
            isSound = true;
            PlayerPrefs.SetInt(IS_SOUND, 0);
            ContextMenu.Instance.UISound.sprite = soundOnSprite;
            isSoundOn(true);
        }
    }

    public void PlaySound(AudioSource audio) {
        // Plays nothing while sound is off or when no source is given.
        if (isSound && audio != null) {
            audio.Play();
        }
    }
}
