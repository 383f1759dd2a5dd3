using UnityEngine;

/// <summary>
/// Plays the clips of a SlotAnimationLibrary on the SpriteRenderer of its object (a reel cell or
/// a win overlay). A placeholder (the cell's icon) set while no clip plays shows at once, and a
/// clip that does not loop gives way to it when it ends; a clip stopped by Animate = false leaves
/// its last frame.
/// </summary>
public class SlotAnimationPlayer : MonoBehaviour
{
    [SerializeField] private SlotAnimationLibrary library;

    private SpriteRenderer spriteRenderer;
    private SlotAnimation clip;
    private float clipTime;
    private Sprite defaultPlaceHolder;

    public Sprite DefaultPlaceHolder
    {
        get { return defaultPlaceHolder; }
        set
        {
            defaultPlaceHolder = value;
            if (clip == null)
            {
                Renderer.sprite = value;
            }
        }
    }

    /// <summary>
    /// True while a clip plays; false stops it.
    /// </summary>
    public bool Animate
    {
        get { return clip != null; }
        set
        {
            if (!value)
            {
                clip = null;
            }
        }
    }

    private SpriteRenderer Renderer
    {
        get
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return spriteRenderer;
        }
    }

    /// <summary>
    /// Starts the library's clip of that name from its first frame; false (and nothing changes)
    /// when the library has no such clip.
    /// </summary>
    public bool TryPlayClip(string clipName)
    {
        SlotAnimation found = library != null ? library.GetAnimation(clipName) : null;
        if (found == null || found.Frames.Length == 0)
        {
            return false;
        }
        clip = found;
        clipTime = 0f;
        Renderer.sprite = clip.Frames[0];
        return true;
    }

    private void Update()
    {
        if (clip == null)
        {
            return;
        }
        clipTime += Time.deltaTime;
        int frame = (int)(clipTime * clip.FramesPerSecond);
        if (frame >= clip.Frames.Length)
        {
            if (!clip.Loop)
            {
                clip = null;
                Renderer.sprite = defaultPlaceHolder;
                return;
            }
            frame %= clip.Frames.Length;
        }
        Renderer.sprite = clip.Frames[frame];
    }
}
