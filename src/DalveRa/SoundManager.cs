using System.Collections.Generic;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// The slot scenes' sound effects, by clip name ("reel:stop", "win:3", "freespin:start" ...).
    /// The clips it holds are listed in the inspector; a name it does not hold plays nothing, and
    /// nothing plays while the player has turned the sound off. The engine stand-in has no audio,
    /// so a clip that plays only goes to the log.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager _instance;

        [SerializeField] private List<string> clips = new List<string>();

        /// <summary>
        /// The component in the scene, or one made on a new object kept across scene loads.
        /// </summary>
        public static SoundManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var holder = new GameObject("SoundManager");
                    DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<SoundManager>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        public bool IsClipExists(string clipName)
        {
            return clips.Contains(clipName);
        }

        public void Play(string clipName)
        {
            if (IsClipExists(clipName) && SessionData.Instance.IsPlaySound)
            {
                LogUtil.D(this, "Play: " + clipName);
            }
        }

        public void PlayOneShot(string clipName)
        {
            Play(clipName);
        }

        public void Stop(string clipName)
        {
        }
    }
}
