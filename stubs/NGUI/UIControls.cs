// Stand-in for NGUI (not NGUI's code): the controls (UIButton, UIToggle, UIPopupList, UIProgressBar, UIInput, UIEventTrigger).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>
/// Colours the UIWidget on its own GameObject. Without pointer hover there are two states:
/// enabled (the widget shows defaultColor) and disabled.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);

    private Color mDefaultColor;
    private bool mColorInit;

    /// <summary>
    /// The widget's own colour until one is set; setting it recolours the widget while enabled.
    /// </summary>
    public Color defaultColor
    {
        get
        {
            InitColor();
            return mDefaultColor;
        }
        set
        {
            InitColor();
            mDefaultColor = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null && isEnabled)
            {
                widget.color = value;
            }
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    private void InitColor()
    {
        if (mColorInit)
        {
            return;
        }
        mColorInit = true;
        UIWidget widget = GetComponent<UIWidget>();
        mDefaultColor = widget != null ? widget.color : Color.white;
    }
}

/// <summary>
/// The UI2DSprite on the same GameObject shows normalSprite2D while enabled and
/// disabledSprite2D while disabled.
/// </summary>
public class UIButton : UIButtonColor
{
    public Sprite hoverSprite2D;
    public Sprite disabledSprite2D;

    private Sprite mNormalSprite2D;
    private bool mSpriteInit;

    /// <summary>
    /// The UI2DSprite's sprite until one is set.
    /// </summary>
    public Sprite normalSprite2D
    {
        get
        {
            InitSprite();
            return mNormalSprite2D;
        }
        set
        {
            InitSprite();
            mNormalSprite2D = value;
            UpdateSprite();
        }
    }

    /// <summary>
    /// Enabled and its collider (if it has one) enabled. Setting it switches the collider, or
    /// the component itself when there is no collider.
    /// </summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value)
            {
                return;
            }
            InitSprite();
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                enabled = value;
            }
            UpdateSprite();
        }
    }

    private void InitSprite()
    {
        if (mSpriteInit)
        {
            return;
        }
        mSpriteInit = true;
        UI2DSprite sprite = GetComponent<UI2DSprite>();
        if (sprite != null)
        {
            mNormalSprite2D = sprite.sprite2D;
        }
    }

    private void UpdateSprite()
    {
        UI2DSprite sprite = GetComponent<UI2DSprite>();
        if (sprite == null)
        {
            return;
        }
        Sprite shown = isEnabled ? mNormalSprite2D : disabledSprite2D;
        if (shown != null)
        {
            sprite.sprite2D = shown;
        }
    }
}

/// <summary>
/// Before Start, value reads and writes startsActive; Start applies it. A change runs onChange
/// with UIToggle.current set. Toggles with the same non-zero group are a radio group: switching
/// one on switches the others off, and a grouped toggle is not switched off directly.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;

    private static readonly List<UIToggle> list = new List<UIToggle>();

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive = true;
    private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value)
            {
                Set(value);
            }
        }
    }

    protected void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    protected void Start()
    {
        if (mStarted)
        {
            return;
        }
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    private void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state)
        {
            return;
        }
        if (group != 0 && state)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        mIsActive = state;
        UIToggle old = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = old;
        }
    }

    internal static void Reset()
    {
        list.Clear();
        current = null;
    }
}

/// <summary>
/// Setting a new non-null value runs onChange.
/// </summary>
public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
            {
                return;
            }
            mSelectedItem = value;
            if (mSelectedItem != null)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }
}

/// <summary>
/// value is kept in 0..1; a change runs onChange with UIProgressBar.current set.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Math.Clamp(value, 0f, 1f);
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            if (current == null)
            {
                current = this;
                try
                {
                    EventDelegate.Execute(onChange);
                }
                finally
                {
                    current = null;
                }
            }
        }
    }
}

/// <summary>
/// A text field. Setting a different value runs onChange. onCancel (the project's patched UIInput
/// has it) is run by whoever cancels.
/// </summary>
public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onCancel = new List<EventDelegate>();

    private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? string.Empty;
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>
/// Runs onClick on the "OnClick" message.
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
