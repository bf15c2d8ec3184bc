/*
 * Eases the camera toward the stair chosen by GamePlay.MoveCamera. Each frame it closes
 * Time.deltaTime / duration of the gap, about 5.6% at 60 fps with duration 0.3. Once play starts,
 * it also hides the high-score display.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public static CameraFollow Instance;
	public Transform target;
	public Camera mainCam;
	public float duration = 0.3f;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}

	void Update()
	{
		if(GamePlay.Instance.isPlayed)
		{
			if(ContextMenu.Instance.hsHolder.activeSelf)
			{
				ContextMenu.Instance.hsHolder.SetActive(false);
			}
			ContextMenu.Instance.hsParticle.Disable();
		}
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, target.position, Time.deltaTime / duration);
		gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, target.rotation, Time.deltaTime / duration);
	}
}
