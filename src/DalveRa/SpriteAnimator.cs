using System;
using System.Collections.Generic;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// Plays a sequence of sprites on this object's SpriteRenderer, one every frameTime seconds
    /// (forward, or forward and back again with pingPong), then raises EventAnimationComplete. A
    /// new Play replaces the one under way.
    /// </summary>
    public class SpriteAnimator : MonoBehaviour
    {
        [SerializeField]
        private float frameTime = 0.1f;

        public event Action EventAnimationComplete = delegate { };

        private List<Sprite> frames = new List<Sprite>();
        private float elapsed;
        private bool playing;

        /// <summary>
        /// Seconds the current sequence lasts.
        /// </summary>
        public float AnimationLength
        {
            get { return frames.Count * frameTime; }
        }

        public void Play(List<Sprite> sprites, bool pingPong)
        {
            frames = new List<Sprite>(sprites);
            if (pingPong)
            {
                for (int i = sprites.Count - 2; i >= 0; i--)
                {
                    frames.Add(sprites[i]);
                }
            }
            elapsed = 0f;
            playing = true;
            Show(0);
        }

        private void Update()
        {
            if (!playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= AnimationLength)
            {
                playing = false;
                Show(frames.Count - 1);
                EventAnimationComplete();
                return;
            }
            Show((int)(elapsed / frameTime));
        }

        private void Show(int frame)
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null && frame >= 0 && frame < frames.Count)
            {
                spriteRenderer.sprite = frames[frame];
            }
        }
    }
}
