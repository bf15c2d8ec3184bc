/*
 * Holds references from a collider to its stair and to the segment that contains it.
 */
using UnityEngine;

public class StairCollider : MonoBehaviour {
    public StairBox stairBox;

    public Stair stair;
}
