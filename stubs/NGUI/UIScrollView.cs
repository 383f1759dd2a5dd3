// Stand-in for NGUI (not NGUI's code): UIScrollView, SpringPanel, UICenterOnChild, UIWrapContent.
using System;
using UnityEngine;

/// <summary>
/// Scrolls the UIPanel on its own GameObject.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public Movement movement = Movement.Horizontal;

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical; }
    }

    /// <summary>
    /// Scrolls back to the start: the panel's clipOffset becomes zero and its transform moves
    /// back by the same amount. A running spring stops.
    /// </summary>
    public void ResetPosition()
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null)
        {
            return;
        }
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.enabled = false;
        }
        Vector2 offset = panel.clipOffset;
        Vector3 pos = panel.cachedTransform.localPosition;
        panel.cachedTransform.localPosition = new Vector3(pos.x + offset.x, pos.y + offset.y, pos.z);
        panel.clipOffset = new Vector2(0f, 0f);
    }
}

/// <summary>
/// Moves its panel's transform towards target each frame (an exponential spring of the given
/// strength), moving the panel's clipOffset the other way, and stops once it is there.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    protected void Update()
    {
        Vector3 before = transform.localPosition;
        // Share of the remaining distance covered in this frame: 1 - (1 - strength / 1000) ^ ms.
        int ms = (int)Math.Round(Math.Min(Time.deltaTime, 1f) * 1000f);
        float t = 1f - (float)Math.Pow(1.0 - 0.001 * strength, ms);
        Vector3 after = new Vector3(
            before.x + (target.x - before.x) * t,
            before.y + (target.y - before.y) * t,
            before.z + (target.z - before.z) * t);

        float dx = after.x - target.x, dy = after.y - target.y, dz = after.z - target.z;
        if (dx * dx + dy * dy + dz * dz < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 clip = panel.clipOffset;
            panel.clipOffset = new Vector2(clip.x - (after.x - before.x), clip.y - (after.y - before.y));
        }
    }
}

/// <summary>
/// Lives under a scroll view's panel; CenterOn springs the panel so the target comes to the
/// middle of the clip region, then calls onCenter with the centred object.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    private const float SpringStrength = 8f;

    public OnCenterCallback onCenter;

    public void CenterOn(Transform target)
    {
        GameObject centered = null;
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (target != null && panel != null)
        {
            Transform pt = panel.cachedTransform;
            Vector4 clip = panel.finalClipRegion;
            Vector3 cp = pt.InverseTransformPoint(target.position);
            float ox = cp.x - clip.x;
            float oy = cp.y - clip.y;
            UIScrollView scrollView = panel.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                if (!scrollView.canMoveHorizontally)
                {
                    ox = 0f;
                }
                if (!scrollView.canMoveVertically)
                {
                    oy = 0f;
                }
            }
            Vector3 lp = pt.localPosition;
            SpringPanel.Begin(panel.cachedGameObject, new Vector3(lp.x - ox, lp.y - oy, lp.z), SpringStrength);
            centered = target.gameObject;
        }
        if (onCenter != null)
        {
            onCenter(centered);
        }
    }
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
}
