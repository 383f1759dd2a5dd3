// Stand-in for NGUI (not NGUI's code): NGUITools and NGUIText helpers.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Instantiates the prefab under parent, keeping the prefab's name, at local position zero
    /// with unit scale.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }

    /// <summary>
    /// A GameObject (or the GameObject of a Transform) leaves its parent at once and is destroyed;
    /// any other object is destroyed.
    /// </summary>
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        Transform t = obj as Transform;
        GameObject go = t != null ? t.gameObject : obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
            UnityEngine.Object.Destroy(go);
        }
        else
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    /// <summary>
    /// In a player (not the editor) NGUI destroys the ordinary way.
    /// </summary>
    public static void DestroyImmediate(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    public static void DestroyChildren(Transform t)
    {
        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The first T on go or above it.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        T comp = go.GetComponent<T>();
        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}

public static class NGUIText
{
    /// <summary>
    /// There are no font metrics here, so every text fits: finalText is the text and the result
    /// is true.
    /// </summary>
    public static bool WrapText(string text, out string finalText, bool keepCharCount, bool wrapLineColors, bool useEllipsis)
    {
        finalText = text;
        return true;
    }
}
