// Stand-in for NGUI (not NGUI's code): UIGrid and UITable, which lay out their children.
using UnityEngine;

/// <summary>
/// Reposition puts the children, in order, into cells of cellWidth x cellHeight: left to right
/// (Horizontal) or top to bottom (Vertical), starting a new line after maxPerLine (0: one line).
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public virtual void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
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
