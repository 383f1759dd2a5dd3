// Stand-in for NGUI (not NGUI's code): UITweener and TweenPosition.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs on the frame loop: each Update advances the factor by Time.deltaTime / duration (linear,
/// played once). On reaching the end it samples the end value, disables itself and runs
/// onFinished with UITweener.current set.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;

    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private float mDirection = 1f;

    public float tweenFactor
    {
        get { return mFactor; }
    }

    protected void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += step * mDirection;
        bool finished = mDirection > 0f ? mFactor >= 1f - 1e-5f : mFactor <= 1e-5f;
        if (!finished)
        {
            Sample(mFactor, false);
            return;
        }
        mFactor = mDirection > 0f ? 1f : 0f;
        Sample(mFactor, true);
        enabled = false;
        UITweener old = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = old;
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Back to the start of the current direction (factor 0 forward, 1 in reverse), sampled.
    /// </summary>
    public void ResetToBeginning()
    {
        mFactor = mDirection > 0f ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    private void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>
    /// The T on go (added if missing), restarted from factor 0 forward with the given duration
    /// and no onFinished callbacks.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mFactor = 0f;
        comp.mDirection = 1f;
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
    /// Tweens go's local position from where it is now to pos; a duration of 0 or less moves it
    /// at once.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
