// Stand-in for NGUI: UIGrid and UITable (plain row / column layout), UIScrollView, UIDragScrollView.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIGrid lines active children up in one row cellWidth apart and UITable stacks them downward by
/// widget height, 100 without one; ResetPosition does nothing here.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 100f;

    public List<Transform> GetChildList()
    {
        return NGUILayout.ActiveChildren(transform);
    }

    public void Reposition()
    {
        float x = 0f;
        foreach (var child in GetChildList())
        {
            child.localPosition = new Vector3(x, 0f, child.localPosition.z);
            x += cellWidth;
        }
    }
}

public class UITable : MonoBehaviour
{
    public List<Transform> GetChildList()
    {
        return NGUILayout.ActiveChildren(transform);
    }

    public void Reposition()
    {
        float y = 0f;
        foreach (var child in GetChildList())
        {
            child.localPosition = new Vector3(0f, y, child.localPosition.z);
            var widget = child.GetComponent<UIWidget>();
            y -= widget != null ? widget.height : 100f;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

internal static class NGUILayout
{
    public static List<Transform> ActiveChildren(Transform parent)
    {
        var list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }
}
