using UnityEngine;

public static class Helper {
    /// <summary>
    /// Checks direct children only and returns the first tag match. Returns null when no child
    /// matches or the match has no T.
    /// </summary>
    public static T FindComponentInChildWithTag<T>(this GameObject parent, string tag) where T : Component {
        Transform t = parent.transform;
        foreach (Transform tr in t) {
            if (tr.tag == tag) {
                return tr.GetComponent<T>();
            }
        }
        return null;
    }
}
