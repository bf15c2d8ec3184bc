/*
 * Publishes the current difficulty as static durations that other code reads, for example
 * Ball.Jump reading BALL_JUMP_DURATION. Update checks ScoreManager.score each frame and changes a
 * value only when the score exactly equals a table key, so values persist between keys. At score
 * 25, the stair range stays 0.4 to 0.5 and the jump 0.7, until score 30 shortens the jump to 0.6.
 * GetLastDifficulty copies the LAST_ values back into the live ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Difficulty : MonoBehaviour {

	public static Difficulty Instance;
	public static float MIN_STAIR_MOVE_DURATION;
	public static float MAX_STAIR_MOVE_DURATION;
	public static float BALL_JUMP_DURATION;

	public static float LAST_BALL_JUMP_DURATION;
	public static float LAST_MIN_STAIR_MOVE_DURATION;
	public static float LAST_MAX_STAIR_MOVE_DURATION;


	public Dictionary<int, float> stairMoveMinDurationList = new Dictionary<int, float>() {
		{0, 0.4f},
		{10, 0.4f},
		{20, 0.4f}
	};

	public Dictionary<int, float> stairMoveMaxDurationList = new Dictionary<int, float>() {
		{0, 0.6f},
		{10, 0.6f},
		{20, 0.5f}
	};


	public Dictionary<int, float> ballJumpDuration = new Dictionary<int, float>() {
		{0, 1f},
		{10, 0.8f},
		{20, 0.7f},
		{30, 0.6f}
	};
	
	void Awake () {
		Instance = (Instance == null) ? this : null;
		MIN_STAIR_MOVE_DURATION = stairMoveMinDurationList[0];
		MAX_STAIR_MOVE_DURATION = stairMoveMaxDurationList[0];
	}

	void Update()
	{
		if(stairMoveMaxDurationList.ContainsKey(ScoreManager.score))
		{
			MIN_STAIR_MOVE_DURATION = stairMoveMinDurationList[ScoreManager.score];
			MAX_STAIR_MOVE_DURATION = stairMoveMaxDurationList[ScoreManager.score];
		}
		if(ballJumpDuration.ContainsKey(ScoreManager.score))
		{
			BALL_JUMP_DURATION = ballJumpDuration[ScoreManager.score];
		}
	}

	public static void GetLastDifficulty()
	{
		MIN_STAIR_MOVE_DURATION = LAST_MIN_STAIR_MOVE_DURATION;
		MAX_STAIR_MOVE_DURATION = LAST_MAX_STAIR_MOVE_DURATION;
		BALL_JUMP_DURATION = LAST_BALL_JUMP_DURATION;
	}

}
