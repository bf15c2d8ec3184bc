/*
 * Runs the tap-driven game loop. Update rotates the ball, turns taps into stair freezes and ends
 * the game when the ball drops below the screen. During the tutorial, Update slows the stairs and
 * allows one tap per landing. Ball reports landings to MoveCamera and finished jumps to
 * CheckFalling, which jumps again, adds a point, or starts the fall that ends the run. GlobalData
 * flags gate each step.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour {

	public static GamePlay Instance;
	public Node currentNode;
	public Node tutorialNode;
	public StairCollider lastStairCollider;
    public bool isPlayed;
    bool isStarted;
    bool isStairFallen;
    bool isTapped;

    public bool isAvailableToTap = true;
    // Use this for initialization
    void Awake () {
		Instance = (Instance == null) ? this : null;
	}

	void Update()
	{
		if(!GlobalData.isInGamePlay || GlobalData.isInPause)
		{
			return;
		}

		if (Ball.Instance.isToRotate)
		{
			Ball.Instance.Rotate();
		}
		
		if (Input.GetMouseButtonDown(0))
        {
            // The first tap outside the tutorial marks the game as started. Until then,
            // CheckFalling keeps the ball bouncing on its current node.
            if(!isStarted && !GlobalData.isInTutorial)
            {
                isStarted = true;
            }
			if(!GlobalData.isInGameOver && isAvailableToTap)
			{
                StairManager.Instance.FreezeStairBody();
				Stair.CheckQuickSpawn();
			}

		}

		if (IsOutOfScreen())
		{
			Manage.Instance.DoGameOver();
		}
	
		if(!GlobalData.isInTutorial)
		{
			return;
		}

		// While the stairs are ready to freeze, the tutorial slows them, shows the hand and
		// permits a tap. Otherwise taps are blocked.
		if(StairManager.Instance.IsToFreezeStairBody())
		{
			Instance.isAvailableToTap = true;
			StairManager.Instance.SlowDownStairBodyMovement();
			ContextMenu.Instance.tutorialHand.SetActive(true);
		}
		else
		{
			StairManager.Instance.NormalStairBodyMovement();

			Instance.isAvailableToTap = false;
			ContextMenu.Instance.tutorialHand.SetActive(false);
		}

		if(Instance.isAvailableToTap && Input.GetMouseButtonDown(0) && !isTapped)
		{
			Instance.isAvailableToTap = false;
			isTapped = true;
			// isTapped limits this to one tap until MoveCamera sees the ball land on a new stair
			// and clears it.
			tutorialNode = currentNode.nextNode;
		}
	}

	bool IsOutOfScreen()
	{

		// A screen y below 0 means the ball has dropped past the bottom edge of the view.
		if (CameraFollow.Instance.mainCam.WorldToScreenPoint(Ball.Instance.gameObject.transform.position).y < 0)
		{
			return true;
		}
		
		return false;
	}

	public void MoveCamera(RaycastHit hit)
	{
		StairCollider currentStairCollider = hit.collider.gameObject.GetComponent<StairCollider>();

		if (currentStairCollider != null && !Ball.Instance.isToRotate)
		{
			Ball.Instance.isToRotate = true;
		}
		// This block runs only for a stair collider different from the previous contact, so
		// resting on one stair triggers it once.
		if (hit.collider != null && currentStairCollider != lastStairCollider)
		{
            lastStairCollider = currentStairCollider;
			currentStairCollider.stair.Body.SetActive(true);
			CameraFollow.Instance.target = currentStairCollider.stair.gameObject.transform;
            if(GlobalData.isInTutorial && isTapped)
            {
                Instance.isAvailableToTap = false;
                isTapped = false;
                StairManager.Instance.ActiveStairsBody();
            }
		}

		if(!GlobalData.isInGameOver)
		{
			return;
		}
		// After game over, the first stair contact drops the stair bodies and the rubies.
		// isStairFallen stops this from repeating.
		CheckStairFalling(currentStairCollider);
	}

	public void CheckFalling()
	{
		if(!isStarted && !GlobalData.isInTutorial)
		{
			Ball.Instance.DoJump(Instance.currentNode);
		}
		else if(GlobalData.isInTutorial)
		{
			Ball.Instance.DoJump(tutorialNode);
		}
		else if (lastStairCollider != null && lastStairCollider.stair.isToMove == false)
		{
			Ball.Instance.DoJump(Instance.currentNode.nextNode);
			ScoreManager.Instance.IncreaseScore();
		}
		else
		{
			StopAllCoroutines();
            SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver);
            Ball.Instance.isJumped = false;
			GlobalData.isInGameOver = true;
			Ball.Instance.rb.useGravity = true;
		}
	}

	void CheckStairFalling(StairCollider stairCollider)
	{
		if (stairCollider != null && isStairFallen == false)
		{
			isStairFallen = true;
			StairManager.Instance.FallStairBody();
			StairManager.Instance.FallRuby();
		}
	}
}
