using System;
using System.Collections;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// Delayed calls as coroutines: StartCoroutine(WaitAndInvokeAction.Instance.WaitAndInvoke(...))
    /// on any behaviour runs the action after the delay.
    /// </summary>
    public class WaitAndInvokeAction : MonoBehaviour
    {
        private static WaitAndInvokeAction _instance;

        /// <summary>
        /// The component in the scene, or one made on a new object kept across scene loads.
        /// </summary>
        public static WaitAndInvokeAction Instance
        {
            get
            {
                if (_instance == null)
                {
                    var holder = new GameObject("WaitAndInvokeAction");
                    DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<WaitAndInvokeAction>();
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

        /// <summary>
        /// Waits delay seconds of game time, then calls the action.
        /// </summary>
        public IEnumerator WaitAndInvoke(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (action != null)
            {
                action();
            }
        }
    }
}
