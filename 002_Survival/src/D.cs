using UnityEngine;

/// <summary>
/// Short debug log: the values joined by spaces.
/// </summary>
public static class D
{
    public static void Log(params object[] values)
    {
        Debug.Log(string.Join(" ", values));
    }
}
