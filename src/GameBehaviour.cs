using System.Collections.Generic;
using UnityEngine;

public class GameBehaviour {

    /// <summary>
    /// A number in [0, max) that is not in the used list yet, then added to it; once all are used,
    /// the list starts over.
    /// </summary>
    public static int UniqueRandomNumber(int max, List<int> used) {
        if (used.Count >= max) {
            used.Clear();
        }

        int number;
        do {
            number = Random.Range(0, max);
        } while (used.Contains(number));

        used.Add(number);
        return number;
    }
}
