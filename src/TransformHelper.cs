using UnityEngine;

public static class TransformHelper
{
    /// <summary>
    /// Destroys every child of parent. Each child is detached first, because Destroy waits for the
    /// end of the frame and a list rebuilt in the same frame must not find the old children.
    /// </summary>
    public static void RemoveAllChild(Transform parent)
    {
        while (parent.childCount > 0)
        {
            Transform child = parent.GetChild(0);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }
}
