/*
 * Static phase flags that game scripts set and check to gate their behaviour.
 */
using UnityEngine;

public class GlobalData {
	public static bool isInGamePlay;
	public static bool isInGameOver;
	public static bool isInPause;

	public static bool isInTutorial;
}
