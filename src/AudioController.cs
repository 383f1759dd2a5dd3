using UnityEngine;

/// <summary>
/// The background music of a scene: whether it plays, and its volume (the slot list mutes it while
/// a slot downloads). The engine stand-in plays no sound, so this holds the volume only.
/// </summary>
public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Music volume from 0 (muted) to 1.
    /// </summary>
    public float SoundVolume { get; set; } = 1f;

    /// <summary>
    /// Starts (true) or stops (false) the background music; there is none to play here.
    /// </summary>
    public void ChangeBackgroundState(bool isPlay)
    {
    }
}
