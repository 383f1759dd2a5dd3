namespace PrivaNia
{
    /// <summary>
    /// How an animation coroutine repeats (AnimationCoroutineParameter.Loop). Nothing in the
    /// scripts names a mode, so none is declared.
    /// </summary>
    public enum AnimationLoop
    {
    }
}
