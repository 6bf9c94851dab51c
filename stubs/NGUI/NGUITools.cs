// Stand-in for NGUI: NGUITools helpers.
using UnityEngine;

/// <summary>
/// Null-safe active checks and a nearest-ancestor component search.
/// </summary>
public static class NGUITools
{
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (var t = go.transform; t != null; t = t.parent)
        {
            var comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
