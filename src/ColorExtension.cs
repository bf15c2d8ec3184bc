using UnityEngine;

public static class ColorExtension {

    /// <summary>
    /// The same colour with an alpha from 0 to 255.
    /// </summary>
    public static Color Alpha(this Color color, int alpha) {
        color.a = alpha / 255f;
        return color;
    }
}
