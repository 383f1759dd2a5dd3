using System;
using System.Collections;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// Delayed calls as coroutines: StartCoroutine(WaitAndInvokeAction.Instance.WaitAndInvoke(...))
    /// on any behaviour runs the action after the delay.
    /// </summary>
    public class WaitAndInvokeAction
    {
        public static readonly WaitAndInvokeAction Instance = new WaitAndInvokeAction();

        private WaitAndInvokeAction()
        {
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
