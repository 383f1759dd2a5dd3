// Stand-in for NGUI (not NGUI's code): UIPanel with its clip region, and UIDrawCall.Clipping.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        SoftClip = 3,
    }
}

/// <summary>
/// The clip region is (centre x, centre y, width, height) in the panel's own space; clipOffset
/// moves it (a scrolled panel moves its transform one way and the offset the other way).
/// </summary>
public class UIPanel : UIRect
{
    private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    private Vector4 mClipRange;
    private Vector2 mClipOffset;

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    /// <summary>
    /// The clip region moved by clipOffset; without clipping, the screen.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping != UIDrawCall.Clipping.None)
            {
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            }
            return new Vector4(0f, 0f, Screen.width, Screen.height);
        }
    }

    internal override void GetWorldRect(out float left, out float bottom, out float right, out float top)
    {
        Vector3 p = transform.position;
        Vector4 clip = finalClipRegion;
        left = p.x + clip.x - clip.z * 0.5f;
        right = p.x + clip.x + clip.z * 0.5f;
        bottom = p.y + clip.y - clip.w * 0.5f;
        top = p.y + clip.y + clip.w * 0.5f;
    }
}
