using UnityEngine;

/// <summary>
/// One clip of a SlotAnimationLibrary: its name ("7:win:overlay", "tunnel" ...), its frames and
/// their rate; a looping clip starts over after its last frame.
/// </summary>
public class SlotAnimation : MonoBehaviour
{
    public string ClipName;
    public Sprite[] Frames = new Sprite[0];
    public float FramesPerSecond = 12f;
    public bool Loop = true;
}
