using UnityEngine;

/// <summary>
/// Loads the game's levels by name; the gameplay level is level 0 and holds the menu.
/// </summary>
public class Navigation : MonoBehaviour {

    public enum LEVEL {
        GAMEPLAY,
        LANGUAGE,
        MORE,
        PURCHASE,
        STAT
    }

    // The level names, in the order of LEVEL.
    static readonly string[] LEVEL_NAMES = { "GamePlay", "Language", "More", "Purchase", "Stat" };

    public static Navigation Instance;

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    public void LoadLevel(LEVEL level) {
        Application.LoadLevel(LEVEL_NAMES[(int) level]);
    }

    public void Back() {
        LoadLevel(LEVEL.GAMEPLAY);
    }
}
