/*
 * Moves the ball between stair nodes in fixed physics steps and reports when it touches the
 * ground. FixedUpdate casts a short ray downward and passes any hit to GamePlay.MoveCamera. It
 * also plays a bounce sound once per landing and advances any jump started by DoJump. When a jump
 * finishes, Ball calls GamePlay.CheckFalling, which either picks the next node or ends the run.
 * Touching a ruby trigger collects currency.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public static Ball Instance;
	public Rigidbody rb;
	public BoxCollider boxCollider;
	public MeshRenderer meshRenderer;
	public GameObject ballMeshParent;
	public GameObject ballEffect;
	public LayerMask layerMask;
	public float jumpHeight = 1.2f;
	public float jumpDuration = 1f;
	public float rotationSpeed = 2;
	public Node nextNode;
	public Vector3 startPosition;
	public bool isJumped;
	public bool isToRotate;
	private bool isPlayed;
	private float jumpTime;
	private float rotateTime;
	
	// Use this for initialization
	void Awake () {
		Instance = (Instance == null) ? this : null;
	}
	
	void FixedUpdate () {
		RaycastHit hit;
		// The ray is only 0.4 units long, so a hit means the ball is on or just above a collider
		// in layerMask.
		if(Physics.Raycast(transform.position, -Vector3.up, out hit, 0.4f, layerMask))
		{
			GamePlay.Instance.MoveCamera(hit);
		}
		else if(!GlobalData.isInTutorial)
		{
			GamePlay.Instance.lastStairCollider = null;
		}

		PlaySound(hit);

		if(isJumped)
		{
			Jump();
		}

	}

	void PlaySound(RaycastHit hit)
	{
		if(GlobalData.isInGameOver)
		{
			return;
		}
		// isPlayed latches after one bounce sound and resets only when the ray misses, which gives
		// one sound per landing.
		if(hit.collider != null && !isPlayed)
		{
			isPlayed = true;
			SoundManager.Instance.PlaySound(SoundManager.Instance.bounce);
		}
		else if(hit.collider == null)
		{
			isPlayed = false;
		}
	}
	

	public void DoJump(Node node)
	{
		nextNode = node;
		isJumped = true;
		startPosition = gameObject.transform.position;
	}

	public void Jump()
	{
		jumpDuration = Difficulty.BALL_JUMP_DURATION;
		GamePlay.Instance.currentNode = nextNode;
		Vector3 targetPosition = nextNode.transform.position;
		if(jumpTime<1)
		{
			
			// Progress runs from 0 to 1. With a 0.02 s fixed step and a 0.8 s duration, it gains
			// 0.025 per step, so the jump takes 40 steps.
			jumpTime += Time.fixedDeltaTime / jumpDuration;
			
			//Jump:
			Vector3 jumpOffset = Vector3.up * Mathf.Sin(Mathf.PI * (jumpTime));
			// sin(pi*t) peaks at t = 0.5, which puts the top of the arc at jumpHeight. The last
			// step can push t past 1, where sine turns negative, so the offset is clamped to 0.
			jumpOffset.y = (jumpOffset.y<0) ? 0 : jumpOffset.y;
			rb.MovePosition( Vector3.Lerp(startPosition, targetPosition, jumpTime) + jumpOffset * jumpHeight);
		}
		else
		{
			isJumped = false;
			jumpTime = 0;
			GamePlay.Instance.CheckFalling();
		}
	}

	public void Rotate()
	{
		if(rotateTime<1)
		{
			// Unlike Jump, this runs from GamePlay.Update on frame time, so rotateTime reaches 1
			// after about one second.
			rotateTime += Time.deltaTime / 1;
			ballMeshParent.transform.rotation = Quaternion.Slerp(ballMeshParent.transform.localRotation, ballMeshParent.transform.localRotation * Quaternion.Euler((Vector3.forward + Vector3.up) * Instance.rotationSpeed), rotateTime);
		}
		else
		{
			rotateTime = 0;
			isToRotate = false;
		}
		
		
	}

	void OnTriggerEnter(Collider collideInfo)
	{
		RubyCollider ruby = collideInfo.gameObject.GetComponent<RubyCollider>();
		if(ruby!= null && !GlobalData.isInGameOver)
		{
			// The ruby collider sits on a child object, so its parent is the object that gets
			// hidden.
			ruby.transform.parent.gameObject.SetActive(false);
			ScoreManager.GiveCurrency();
			GameObject go =  ObjectPool.Get.Object(Manage.Instance.rubyEffectParticle, Manage.Instance.rubyEffectsParent.transform, Manage.Instance.rubyParticleList);
			go.SetActive(true);
			go.transform.position = ruby.transform.position;
			go.GetComponent<ParticleSystem>().Play();
			SoundManager.Instance.PlaySound(SoundManager.Instance.ruby);
		}
	}
}
