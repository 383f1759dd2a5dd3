// Stand-in for NGUI (not NGUI's code): UIGrid and UITable, which lay out their children.
using UnityEngine;

/// <summary>
/// Reposition puts the children, in order, in one line left to right, in cells of NGUI's default
/// width (no caller sets the grid's arrangement or cell size).
/// </summary>
public class UIGrid : UIWidgetContainer
{
    private const float CellWidth = 200f;

    public virtual void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.localPosition = new Vector3(CellWidth * i, 0f, child.localPosition.z);
        }
    }
}

/// <summary>
/// Reposition stacks the active children, in order, top to bottom in one column, each taking
/// the height of the UIWidget on it (0 without one); a child's top-left corner sits at the
/// running offset.
/// </summary>
public class UITable : UIWidgetContainer
{
    public virtual void Reposition()
    {
        float y = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            UIWidget widget = child.GetComponent<UIWidget>();
            float w = widget != null ? widget.width : 0f;
            float h = widget != null ? widget.height : 0f;
            child.localPosition = new Vector3(w * 0.5f, -y - h * 0.5f, child.localPosition.z);
            y += h;
        }
    }
}
