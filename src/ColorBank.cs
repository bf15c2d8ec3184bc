/*
 * Supplies stair colours in sequence. Start picks a random starting index from the multiples of
 * ten between 0 and 90, then refreshes Background. GetColor returns the colour at index, advances
 * it and wraps to 0 past the array's end.
 */
using UnityEngine;

public class ColorBank : MonoBehaviour {

	public static ColorBank Instance;
	public Color glowColor;
	public Color[] stairFixedColor;
	public Color stairMovementColor;
	int[] indexes = new int[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90 };
    public int index;

	void Awake () {
		Instance = (Instance == null) ? this : null;
	}
	
	// Use this for initialization
	void Start () {
		index = indexes[Random.Range(0, indexes.Length)];
		Background.Instance.Change();
	}

	public Color GetColor()
	{
		Color color = stairFixedColor[index];
		index++;
		if(index >= stairFixedColor.Length)
		{
			index = 0;
		}
		return color;
	}
}
