/*
 * Cross-fades the screen background between two stacked UI images when ColorBank's index reaches a
 * mapped key. Start maps keys 0, 20, 40, 60 and 80 to the first five sprites. Three paths call
 * Change: Update polls ColorBank each frame, Start calls it once, and each scene load calls it
 * after rebinding the canvas camera.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Background : MonoBehaviour {

	public static Background Instance;
	public Canvas canvas;
	public Sprite[] backgrounds;
	public Image UIBackground1, UIBackground2;
	public float changingDuration;
	public float minTimeToChange;
	private float time;
	private Image lastBGSelected;
	/// <summary>
	/// Keys are compared with ColorBank.Instance.index. An index such as 10 or 30 matches no key,
	/// so Change keeps the current background.
	/// </summary>
	private Dictionary<int, Sprite> scoreBasedBGs = new Dictionary<int, Sprite>();
	private int index;
	// Use this for initialization
	void Awake () {
		if(Instance == null)
		{
			Instance = this;
		}
	}

	void Start () {
		scoreBasedBGs.Add(0, backgrounds[0]);
		scoreBasedBGs.Add(20, backgrounds[1]);
		scoreBasedBGs.Add(40, backgrounds[2]);
		scoreBasedBGs.Add(60, backgrounds[3]);
		scoreBasedBGs.Add(80, backgrounds[4]);
		index = ColorBank.Instance.index;
		Change();
	}
	
	// Update is called once per frame
	void Update () {

		if(index != ColorBank.Instance.index)
		{
			index = ColorBank.Instance.index;
			Change();
		}
	}

	void OnLevelWasLoaded()
	{
		canvas.worldCamera = Camera.main;
		index = ColorBank.Instance.index;
		Change();
	}


	public void Change()
	{
		if(scoreBasedBGs.ContainsKey(ColorBank.Instance.index))
		{
			Sprite bg = scoreBasedBGs[ColorBank.Instance.index];

			// lastBGSelected records which image is faded out on this call. The other image gets
			// the new sprite and fades in, so successive calls alternate between the pair.
			if(lastBGSelected == null)
			{
				lastBGSelected = UIBackground1;
				ChangeBackground(UIBackground1, UIBackground2, bg);
			}
			else if(lastBGSelected == UIBackground1)
			{
				lastBGSelected = UIBackground2;
				ChangeBackground(UIBackground2, UIBackground1, bg);
			}
			else if(lastBGSelected == UIBackground2)
			{
				lastBGSelected = UIBackground1;
				ChangeBackground(UIBackground1, UIBackground2, bg);
			}
		}
	}

	void  ChangeBackground (Image i1, Image i2, Sprite bg) {
		i2.sprite = bg;
		i1.CrossFadeAlpha(0, changingDuration, false);
		i2.CrossFadeAlpha(1, changingDuration, false);
	}

}
