using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of a prefab in a list and hands them out again.
/// </summary>
public class ObjectPool {

    public static readonly ObjectPool Get = new ObjectPool();

    public static void PreloadObjects(int count, GameObject prefab, Transform parent, List<GameObject> list) {
        for (int i = 0; i < count; i++) {
            list.Add(Create(prefab, parent));
        }
    }

    /// <summary>
    /// Hands back an inactive object of the list, or a new inactive copy added to it.
    /// </summary>
    public GameObject Object(GameObject prefab, Transform parent, List<GameObject> list) {
        GameObject pooled = list.Find(item => !item.activeSelf);
        if (pooled == null) {
            pooled = Create(prefab, parent);
            list.Add(pooled);
        }
        return pooled;
    }

    static GameObject Create(GameObject prefab, Transform parent) {
        GameObject copy = UnityEngine.Object.Instantiate(prefab, parent);
        copy.SetActive(false);
        return copy;
    }
}
