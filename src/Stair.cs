/*
 * Drives one step of a staircase: its Body slides along local z between -1 and 1, bouncing at each
 * end, until StairManager stops it. It recolors its mesh by writing vertex colors, either at once
 * or fading over half a second. It can also snap its body onto the last fixed stair when it stops
 * close to it. A timestamp shared by all stairs records how quickly spawns follow each other,
 * which changes where a new body starts.
 */
using UnityEngine;
using System.Collections;

public class Stair : MonoBehaviour {
    public MeshRenderer meshRenderer;

    public MeshFilter meshFilter;

    public Rigidbody rb;

    public BoxCollider boxCollider;

    public float moveDuration;

    public float lastMoveDuration;

    public float moveDirection = 1;

    public bool isToMove;

    public bool isRoot;

    public StairBox stairBox;

    public GameObject Body;

    public Node node;

    public Ruby ruby;

    /// <summary>
    /// Shared by every stair; CheckQuickSpawn updates both fields.
    /// </summary>
    static System.DateTime lastTimeToSpawn;

    static double msBetweenTwoSpawns;

    void Start () {
        SetColor(ColorBank.Instance.stairMovementColor);

        moveDuration = UnityEngine.Random.Range(Difficulty.MIN_STAIR_MOVE_DURATION, Difficulty.MAX_STAIR_MOVE_DURATION);
    }

    void OnEnable() {
        if (ColorBank.Instance != null) {
            SetColor(ColorBank.Instance.stairMovementColor);
        }

        isToMove = false;

        moveDuration = UnityEngine.Random.Range(Difficulty.MIN_STAIR_MOVE_DURATION, Difficulty.MAX_STAIR_MOVE_DURATION);
    }

    /// <summary>
    /// Stores the milliseconds since the previous call; the first call measures from DateTime's
    /// default value, so it gives a very large gap.
    /// </summary>
    public static void CheckQuickSpawn() {
        System.DateTime now = System.DateTime.Now;
        System.TimeSpan difference = now - lastTimeToSpawn;

        lastTimeToSpawn = now;

        msBetweenTwoSpawns = difference.TotalMilliseconds;
    }

    public void SetPosition() {
        if (!isRoot) {
            float randomPos = UnityEngine.Random.Range(-1f, 1f);
            // The direction points toward the centre: a start at or below zero moves toward
            // positive z, a positive start toward negative z.
            moveDirection = (randomPos <= 0f) ? 1 : -1;

            // When the last two spawns came within 200 ms, the body starts at z equal to
            // moveDuration instead of the random offset.
            Body.transform.localPosition = new Vector3(0f, 0f, (msBetweenTwoSpawns <= 200) ? moveDuration : randomPos);
        }
    }

    public void SetColorWithGlow(Color color) {
        StartCoroutine(SettingColor(color));
    }

    public void SetColor(Color color) {
        // Reading meshFilter.mesh gives this renderer its own mesh instance, so the vertex colors
        // don't change other stairs sharing the asset.
        var mesh = meshFilter.mesh;
        var vertices = mesh.vertices;
        var colors = new Color[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
            colors[i] = color;
        mesh.colors = colors;
    }

    public void SetDiamondStatus() {
        if (ruby != null) {
            ruby.gameObject.SetActive(false);
            // Random.Range with ints excludes the upper bound, so 0 comes up one time in four.
            ruby.gameObject.SetActive(UnityEngine.Random.Range(0, 4) == 0);
        }
    }

    IEnumerator SettingColor(Color color) {
        var t = 0f;
        while(t < 1f) {
            // t reaches 1 after about 0.5 s; the last step may overshoot, which Color.Lerp clamps.
            t += Time.deltaTime / 0.5f;

            var mesh = meshFilter.mesh;
            var vertices = mesh.vertices;
            var colors = new Color[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
                colors[i] = Color.Lerp(ColorBank.Instance.stairMovementColor, color, t);
            mesh.colors = colors;

            yield return null;
        }
    }

    public void SetToFixPosition() {
        // A positive distance means the last fixed stair lies at higher z than this body.
        float distance = StairManager.Instance.lastFixedStair.Body.transform.localPosition.z - Body.transform.localPosition.z;

        // A body that has already moved past the fixed stair in its direction is left where it
        // stopped.
        if (moveDirection == -1 && distance >= 0) {
            return;
        } else if (moveDirection == 1 && distance <= 0) {
            return;
        }

        // Example: with the fixed stair at z 0.1 and the body at z 0.0 moving +1, the distance is
        // 0.1, so the body slides to z 0.1 in 0.1 s.
        if (Mathf.Abs(StairManager.Instance.lastFixedStair.Body.transform.localPosition.z - Body.transform.localPosition.z)  < 0.2f) {
            StartCoroutine(Action.Move(Body, new Vector3(0, 0, StairManager.Instance.lastFixedStair.Body.transform.localPosition.z), 0.1f));
        }
    }

    void Update() {
        if (isToMove && Body.activeSelf && !isRoot) {
            Move();
        }
    }

    void Move() {
        // The body covers one unit per moveDuration seconds; with 0.5 s and a 0.02 s frame it
        // moves 0.04 per frame, and a full sweep from -1 to 1 takes 1 s.
        Body.transform.localPosition += new Vector3(0f, 0f, moveDirection) * (Time.deltaTime / moveDuration);

        if (Body.transform.localPosition.z >= 1f) {
            moveDirection = -1f;
        }

        if (Body.transform.localPosition.z <= -1f) {
            moveDirection = 1f;
        }
    }
}
