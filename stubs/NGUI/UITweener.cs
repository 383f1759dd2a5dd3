// Stand-in for NGUI (not NGUI's code): UITweener and TweenPosition.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs on the frame loop: each Update advances the factor by Time.deltaTime / duration (linear,
/// played once). On reaching the end it samples the end value, disables itself and runs
/// onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;

    protected void Update()
    {
        mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (mFactor < 1f - 1e-5f)
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = 1f;
        OnUpdate(mFactor);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void OnUpdate(float factor);

    /// <summary>
    /// The T on go (added if missing), restarted from factor 0 with the given duration and no
    /// onFinished callbacks.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mFactor = 0f;
        comp.duration = duration;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }
}

/// <summary>
/// Moves the local position from "from" to "to".
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    /// <summary>
    /// Tweens go's local position from where it is now to pos.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
