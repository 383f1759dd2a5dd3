// Stand-in for NGUI (not NGUI's code): UIWidget and the drawn widgets (UILabel, UISprite, UI2DSprite, UITexture).
using System;
using UnityEngine;

/// <summary>
/// A rect of width x height centred on the transform's position (NGUI's default centre pivot).
/// </summary>
public class UIWidget : UIRect
{
    private Color mColor = Color.white;
    private int mDepth;
    private int mWidth = 100;
    private int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    /// <summary>
    /// Enabled, active, not transparent, and inside the clip region of a clipping panel above it
    /// (if there is one).
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy || mColor.a <= 0.001f)
            {
                return false;
            }
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel == null || panel.clipping == UIDrawCall.Clipping.None)
            {
                return true;
            }
            Vector3 p = panel.cachedTransform.InverseTransformPoint(transform.position);
            Vector4 clip = panel.finalClipRegion;
            return Math.Abs(p.x - clip.x) <= (mWidth + clip.z) * 0.5f
                && Math.Abs(p.y - clip.y) <= (mHeight + clip.w) * 0.5f;
        }
    }

    /// <summary>
    /// Rounds the position to whole pixels and the scale to 1 (keeping its sign). The art is a
    /// blank placeholder without a pixel size, so the size stays as it is.
    /// </summary>
    public void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x < 0f ? -1f : 1f, scale.y < 0f ? -1f : 1f, 1f);
    }

    internal override void GetWorldRect(out float left, out float bottom, out float right, out float top)
    {
        Vector3 p = transform.position;
        left = p.x - mWidth * 0.5f;
        right = p.x + mWidth * 0.5f;
        bottom = p.y - mHeight * 0.5f;
        top = p.y + mHeight * 0.5f;
    }

    protected override void OnAnchor()
    {
        float left, bottom, right, top;
        GetWorldRect(out left, out bottom, out right, out top);

        left = AnchorEdge(leftAnchor, true, left);
        right = AnchorEdge(rightAnchor, true, right);
        bottom = AnchorEdge(bottomAnchor, false, bottom);
        top = AnchorEdge(topAnchor, false, top);

        mWidth = (int)Math.Round(right - left);
        mHeight = (int)Math.Round(top - bottom);
        Vector3 p = transform.position;
        transform.position = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, p.z);
    }

    private static float AnchorEdge(AnchorPoint anchor, bool horizontal, float current)
    {
        if (anchor.target == null)
        {
            return current;
        }
        float left, bottom, right, top;
        GetTargetRect(anchor.target, out left, out bottom, out right, out top);
        return horizontal
            ? left + (right - left) * anchor.relative + anchor.absolute
            : bottom + (top - bottom) * anchor.relative + anchor.absolute;
    }
}

public class UILabel : UIWidget
{
    private string mText = string.Empty;
    private int mFontSize = 16;
    /// <summary>
    /// The maximum line count and ellipsis setting are only stored, because this stub lays out no
    /// text. NGUI uses them to wrap and trim the label.
    /// </summary>
    private int mMaxLineCount;
    private bool mOverflowEllipsis;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    public int fontSize
    {
        // Any value is kept here, whereas NGUI's UILabel clamps the font size to the range 0 to
        // 256.
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set { mMaxLineCount = value; }
    }

    public bool overflowEllipsis
    {
        get { return mOverflowEllipsis; }
        set { mOverflowEllipsis = value; }
    }
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    private string mSpriteName;

    /// <summary>
    /// Only the name is kept here, whereas NGUI's UISprite uses it to choose the sprite it draws
    /// from its atlas.
    /// </summary>
    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

public class UI2DSprite : UIBasicSprite
{
    private Sprite mSprite;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set { mSprite = value; }
    }
}

public class UITexture : UIBasicSprite
{
    private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
