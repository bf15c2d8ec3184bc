/*
 * Spawns staircase segments from pooled prefabs as the camera moves and retires them once they
 * leave the top of the screen. Each new segment is rotated relative to the previous one and placed
 * at its last stair. The previous segment's last node is then linked to the new segment's first
 * node, so all stairs form one chain. Play advances along that chain, with lastActiveStair as the
 * moving stair and lastFixedStair as the one before it. Freezing, falling and speed changes act on
 * the moving stair, and root stairs are passed over as fixed, colored steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class StairManager : MonoBehaviour {
    public static StairManager Instance;

    public GameObject[] stairPrefabs;

    public GameObject lastSpawnedStair;

    public Stair lastActiveStair;

    public Stair lastFixedStair;

    public List<GameObject> preloadStairs = new List<GameObject>();

    public List<GameObject> activeStairs = new List<GameObject>();

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    void Start () {
        // Five segments are spawned first; the first has no predecessor, so it stays at the origin
        // without rotation.
        for(int i = 0; i < 5; i++) {
            Active(true);
        }

        // Requires lastActiveStair to be assigned before Start, since it is shown and colored
        // here.
        lastActiveStair.Body.SetActive(true);
        lastActiveStair.SetColor(ColorBank.Instance.GetColor());
    }

    void Update() {
        // At most one segment is spawned and one retired per frame.
        Active(IsBottomOutOfScreen());
        Deactive(IsTopOutOfScreen());
    }

    /// <summary>
    /// True while the last stair of the newest segment is above a point 100 pixels below the screen
    /// bottom, so segments keep spawning until one ends off screen.
    /// </summary>
    bool IsBottomOutOfScreen() {
        var stairBox = lastSpawnedStair.GetComponent<StairBox>();

        var stair = stairBox.stairs[stairBox.stairs.Length - 1];

        if (CameraFollow.Instance.mainCam.WorldToScreenPoint(stair.transform.position).y > -100f) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first active segment whose last stair is more than 100 pixels above the screen
    /// top, or null if there is none.
    /// </summary>
    GameObject IsTopOutOfScreen() {
        for(int i = 0; i < activeStairs.Count; i++) {
            var stairBox = activeStairs[i].GetComponent<StairBox>();

            var stair = stairBox.stairs[stairBox.stairs.Length - 1];

            if (CameraFollow.Instance.mainCam.WorldToScreenPoint(stair.transform.position).y > (Screen.height + 100)) {
                return stairBox.gameObject;
            }
        }

        return null;
    }

    void Active(bool isTrigger) {
        if (isTrigger) {
            GameObject newStair = ObjectPool.Get.Object(stairPrefabs[Random.Range(0, stairPrefabs.Length)], gameObject.transform, preloadStairs);

            // Reset first because a pooled object keeps the transform it had when it was retired.
            newStair.transform.position = Vector3.zero;

            newStair.transform.rotation = Quaternion.Euler(Vector3.zero);

            if (lastSpawnedStair != null) {
                SetRotation(newStair);

                SetPosition(newStair);
            }

            // Activating runs StairBox.OnEnable, which rebuilds stairInfos, so it must come before
            // GetNextNode reads them.
            newStair.SetActive(true);

            if (activeStairs.Count > 0) {
                var stairBox = activeStairs[activeStairs.Count - 1].GetComponent<StairBox>();

                // Links the previous segment's last stair to this segment's first stair.
                stairBox.stairInfos[stairBox.stairInfos.Length - 1].node.nextNode = GetNextNode(newStair);
            }

            activeStairs.Add(newStair);

            lastSpawnedStair = newStair;
        }
    }

    /// <summary>
    /// Advances along the node chain: the moving stair becomes fixed, and the next one is shown,
    /// set moving and placed. Requires the moving stair's node to have a next node.
    /// </summary>
    public void ActiveStairsBody() {
        if (lastActiveStair != null) {
            lastFixedStair = lastActiveStair;

            lastActiveStair.node.nextNode.stair.Body.SetActive(true);

            lastActiveStair = lastActiveStair.node.nextNode.stair;

            lastActiveStair.isToMove = true;

            lastActiveStair.SetPosition();

            lastActiveStair.SetDiamondStatus();

            // A root is not played: it is fixed and colored, and the chain advances past it at
            // once, recursing again if the next stair is also a root.
            if (lastActiveStair.isRoot) {
                lastActiveStair.isToMove = false;

                lastActiveStair.SetColor(ColorBank.Instance.GetColor());

                ActiveStairsBody();

                // Centred after the advance, since its SetPosition would undo the centring.
                lastActiveStair.Body.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// SetToFixPosition reads lastFixedStair, so it runs before ActiveStairsBody replaces it; in
    /// the tutorial the chain is not advanced.
    /// </summary>
    public void FreezeStairBody() {
        SoundManager.Instance.PlaySound(SoundManager.Instance.freeze);

        lastActiveStair.isToMove = false;

        lastActiveStair.SetColorWithGlow(ColorBank.Instance.GetColor());

        lastActiveStair.SetToFixPosition();

        if (!GlobalData.isInTutorial) {
            ActiveStairsBody();
        }
    }

    public void FallStairBody() {
        StartCoroutine(Action.ZoomTo(lastActiveStair.meshFilter.transform.parent.gameObject, Vector3.zero, 2f));

        lastActiveStair.isToMove = false;

        // Raised so that the spin of 10 set below is not clipped by the rigidbody's maximum
        // angular velocity.
        lastActiveStair.rb.maxAngularVelocity = 10;

        // A kinematic body ignores the spin, so it is made dynamic first.
        lastActiveStair.rb.isKinematic = false;

        // The back axis is converted into the body's local space and scaled by 10 before being set
        // as angular velocity.
        lastActiveStair.rb.angularVelocity = lastActiveStair.Body.transform.InverseTransformVector(Vector3.back) * 10;

        lastActiveStair.rb.AddForce(Vector3.down * 170f);

        // The ruby is reparented to the stair's own object, where FallRuby can drop it with its
        // own rigidbody.
        lastActiveStair.ruby.gameObject.transform.parent = lastActiveStair.gameObject.transform;
    }

    public void FallRuby() {
        if (lastActiveStair.ruby.gameObject.activeSelf) {
            // Only a visible ruby falls; it gets a new rigidbody without gravity.
            var ruby = lastActiveStair.ruby.gameObject.AddComponent<Rigidbody>();

            ruby.useGravity = false;

            ruby.angularVelocity = lastActiveStair.Body.transform.InverseTransformVector(Vector3.back) * 10;

            // Acceleration mode ignores mass, so 230 is applied directly as acceleration.
            ruby.AddForce(Vector3.down * 230f, ForceMode.Acceleration);
        }
    }

    public bool IsToFreezeStairBody() {
        // Freezing is allowed only near the centre: z 0.2 passes, z 0.3 does not.
        return Mathf.Abs(lastActiveStair.Body.transform.localPosition.z) < 0.25f;
    }

    public void SlowDownStairBodyMovement() {
        // Sets the active stair to 3 s per unit of travel, against 0.5 s in
        // NormalStairBodyMovement.
        lastActiveStair.moveDuration = 3f;
    }

    public void NormalStairBodyMovement() {
        lastActiveStair.moveDuration = 0.5f;
    }

    Node GetNextNode(GameObject stairBox) {
        return stairBox.GetComponent<StairBox>().stairInfos[0].node;
    }

    /// <summary>
    /// Null means no segment is off screen. Disabling runs StairBox.OnDisable, which clears the
    /// segment's outward link.
    /// </summary>
    void Deactive(GameObject stairBox) {
        if (stairBox != null) {
            stairBox.SetActive(false);

            activeStairs.Remove(stairBox);
        }
    }

    /// <summary>
    /// Adds the fixed offset PV.V_0_M90_0 to the previous segment's angles.
    /// </summary>
    void SetRotation(GameObject stairBox) {
        stairBox.transform.rotation = Quaternion.Euler(lastSpawnedStair.transform.rotation.eulerAngles + PV.V_0_M90_0);
    }

    /// <summary>
    /// The new segment's root goes where the previous segment's last stair is, so segments join end
    /// to start.
    /// </summary>
    void SetPosition(GameObject stairBox) {
        var lastStair = lastSpawnedStair.GetComponent<StairBox>().stairs[lastSpawnedStair.GetComponent<StairBox>().stairs.Length - 1];

        stairBox.transform.position = lastStair.transform.position;
    }
}
