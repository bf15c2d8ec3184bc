/*
 * Ties a stair to the following node, chaining positions together.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
    public Stair stair;
    public Node nextNode;
}
