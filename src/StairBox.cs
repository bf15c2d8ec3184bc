/*
 * Groups the stairs of one staircase segment and links their nodes into a chain in array order;
 * ExecuteInEditMode makes OnEnable run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StairBox : MonoBehaviour {
    const string STAIR_TAG = "Stair";

    public GameObject stairParent;

    public GameObject[] stairs;

    public GameObject center;

    public Stair[] stairInfos;

    public int DIAMOND_COLUMN_INDEX;

    public bool isToShowDiamond;

    public int MAX_FREQUENCY_TO_SHOW_DIAMOND = 4;

    void OnEnable() {
        GetStairInfos();
        // Each enable rebuilds the links and hides every body, which StairManager then reveals one
        // at a time.
        for(int i = 0; i < stairInfos.Length; i++) {
            stairInfos[i].gameObject.SetActive(true);
            stairInfos[i].Body.SetActive(false);
        }
    }

    void OnDisable() {
        // Clears the link that StairManager set from this segment's last stair into the next
        // segment.
        stairInfos[stairInfos.Length - 1].node.nextNode = null;
    }

    void GetStairInfos() {
        stairInfos = new Stair[stairs.Length];

        for (int i = 0; i < stairs.Length; i++) {
            stairInfos[i] = stairs[i].GetComponent<Stair>();

            if ( (i + 1) < stairs.Length)
                stairInfos[i].node.nextNode = stairs[i + 1].GetComponent<Stair>().node;
        }
    }
}
