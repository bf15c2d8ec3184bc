using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens, run as coroutines: each changes one value of an object over the given seconds.
/// </summary>
public class Action {

    /// <summary>
    /// An alpha below 0 fades out to 0.
    /// </summary>
    public static IEnumerator FadeTo(Graphic graphic, float alpha, float duration) {
        Color from = graphic.color;
        Color to = from;
        to.a = Mathf.Clamp01(alpha);
        return Over(duration, t => graphic.color = Color.Lerp(from, to, t));
    }

    public static IEnumerator FadeTo(GameObject target, float alpha, float duration) {
        return FadeTo(target.GetComponent<Graphic>(), alpha, duration);
    }

    public static IEnumerator ZoomTo(GameObject target, Vector3 scale, float duration) {
        Vector3 from = target.transform.localScale;
        return Over(duration, t => target.transform.localScale = Vector3.Lerp(from, scale, t));
    }

    public static IEnumerator Move(GameObject target, Vector3 position, float duration) {
        Vector3 from = target.transform.localPosition;
        return Over(duration, t => target.transform.localPosition = Vector3.Lerp(from, position, t));
    }

    // Steps t from 0 to 1 over the duration, one step a frame.
    static IEnumerator Over(float duration, System.Action<float> step) {
        for (float t = 0; t < 1; ) {
            t += Time.deltaTime / duration;
            step(t);
            yield return null;
        }
    }
}
