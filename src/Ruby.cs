/*
 * Empty component; having it on an object is its only role.
 */
using UnityEngine;

public class Ruby : MonoBehaviour
{

}
