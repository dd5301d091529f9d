using UnityEngine;

/// <summary>
/// GameObject helpers used as extension methods.
/// </summary>
public static class Extension
{
    /// <summary>
    /// The first descendant named name, searched depth first; null when there is none.
    /// </summary>
    public static GameObject FindInChild(this GameObject go, string name)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            GameObject found = child.name == name ? child : FindInChild(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the layer of the object and of all its descendants.
    /// </summary>
    public static void SetLayer(this GameObject go, int layer)
    {
        NGUITools.SetLayer(go, layer);
    }
}
