/*
 * Alternates two game objects on a fixed interval. While blinking, Update flips which one is
 * active once blinkTime has passed. Play and Stop both restore the default pairing; Play starts
 * the timer and Stop halts it.
 */
using UnityEngine;

namespace DalveRa
{
    public class GameObjectsBlinker : MonoBehaviour
    {
        [SerializeField]
        private GameObject blinkShow;
        [SerializeField]
        private GameObject blinkHide;
        [SerializeField]
        private bool defaultEnableFirst = true;
        [SerializeField]
        private float blinkTime = 0.5f;

        /// <summary>
        /// Time of the last toggle. A negative value means blinking is stopped.
        /// </summary>
        private float timer = -1;
        private bool nowEnableFlag = true;

        private void Start()
        {
            Play();
        }

        private void Update()
        {
            // With blinkTime 0.5 and a toggle at 10.0s, the next flip happens on the first frame
            // at or after 10.5s.
            if (timer >= 0 && Time.time - timer >= blinkTime)
            {
                timer = Time.time;
                Show(!nowEnableFlag);
            }
        }

        public void Stop()
        {
            Show(defaultEnableFirst);
            timer = -1;
        }

        public void Play()
        {
            Show(defaultEnableFirst);
            timer = Time.time;
        }

        /// <summary>
        /// blinkShow follows the flag and blinkHide takes the opposite, and either one may be left
        /// unset.
        /// </summary>
        private void Show(bool enableFirst)
        {
            nowEnableFlag = enableFirst;
            if(blinkShow != null)
                blinkShow.SetActive(nowEnableFlag);

            if(blinkHide != null)
                blinkHide.SetActive(!nowEnableFlag);
        }
    }
}
