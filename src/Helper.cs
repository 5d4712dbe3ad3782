/*
 * Returns the T component of the first direct child carrying the tag, or null; grandchildren
 * aren't searched.
 */
using UnityEngine;

public static class Helper {
    public static T FindComponentInChildWithTag<T>(this GameObject parent, string tag) where T : Component {
        foreach (Transform child in parent.transform) {
            if (child.tag == tag) {
                return child.GetComponent<T>();
            }
        }
        return null;
    }
}
