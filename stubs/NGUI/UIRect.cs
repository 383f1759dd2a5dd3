// Stand-in for NGUI (not NGUI's code): UIRect, the base of widgets and panels, with its anchors.
using System;
using UnityEngine;

/// <summary>
/// An anchor ties one edge to the target's rect: edge = target's left/bottom edge + relative *
/// target's width/height + absolute. A target without a rect counts as the point of its position.
/// Anchors are applied when UpdateAnchors (or ResetAndUpdateAnchors / SetAnchor) is called.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = (int)Math.Floor(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    // Instantiate copies a component member by member; each clone gets anchors of its own.
    internal override void AfterClone()
    {
        base.AfterClone();
        leftAnchor = Copy(leftAnchor);
        rightAnchor = Copy(rightAnchor);
        bottomAnchor = Copy(bottomAnchor);
        topAnchor = Copy(topAnchor);
    }

    private static AnchorPoint Copy(AnchorPoint anchor)
    {
        if (anchor == null)
        {
            return null;
        }
        return new AnchorPoint { target = anchor.target, relative = anchor.relative, absolute = anchor.absolute };
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    /// <summary>
    /// Anchors all four edges to the target (null removes the anchors) and applies them.
    /// </summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = t;
        rightAnchor.target = t;
        bottomAnchor.target = t;
        topAnchor.target = t;
        UpdateAnchors();
    }

    public void ResetAndUpdateAnchors()
    {
        UpdateAnchors();
    }

    public void UpdateAnchors()
    {
        if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null)
        {
            OnAnchor();
        }
    }

    /// <summary>
    /// Applies the anchors (the widget moves and resizes its rect).
    /// </summary>
    protected virtual void OnAnchor()
    {
    }

    /// <summary>
    /// The rect in world space (scale ignored), for rects anchored to this one.
    /// </summary>
    internal virtual void GetWorldRect(out float left, out float bottom, out float right, out float top)
    {
        Vector3 p = transform.position;
        left = right = p.x;
        bottom = top = p.y;
    }

    internal static void GetTargetRect(Transform target, out float left, out float bottom, out float right, out float top)
    {
        UIRect rect = target.GetComponent<UIRect>();
        if (rect != null)
        {
            rect.GetWorldRect(out left, out bottom, out right, out top);
            return;
        }
        Vector3 p = target.position;
        left = right = p.x;
        bottom = top = p.y;
    }
}
