/*
 * A component whose Disable call deactivates the whole object it sits on.
 */
using UnityEngine;

public class CelebrationParticleSystem : MonoBehaviour {

    public void Disable() {
        gameObject.SetActive(false);
    }
}
