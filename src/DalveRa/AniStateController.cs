/*
 * Drives the integer "state" parameter of an Animator. The initial state is applied on every
 * enable and again at Start. SetState runs a coroutine that writes the parameter at once. When a
 * follow-up state is given, the coroutine switches to it after a delay, and CurState takes the
 * follow-up value only then.
 */
using System.Collections;
using UnityEngine;

namespace DalveRa
{
    public class AniStateController : BaseSlotBehaviour
    {
        [SerializeField]
        protected Animator animator;

        [SerializeField]
        private int initState;

        private int curState;

        public int CurState
        {
            get { return curState; }
        }

        protected virtual void OnEnable()
        {
            SetState(initState);
        }

        protected virtual void Start()
        {
            SetState(initState);
        }

        public void SetState(int state, int nextState = -1, float nextStateAfterTime = 0.5f)
        {
            StartCoroutine(_SetState(state, nextState, nextStateAfterTime));
        }


        /// <summary>
        /// A nextState of -1 means no follow-up. For example, SetState(2, 0) shows state 2 for 0.5
        /// s and then state 0, and CurState keeps its old value until the switch.
        /// </summary>
        IEnumerator _SetState (int state, int nextState, float nextStateAfterTime = 0.5f)
        {

            if (animator != null)
                animator.SetInteger("state", state);
            if (nextState != -1)
            {
                //Waiting for make "Set state" animation more comfortable
                yield return new WaitForSeconds(nextStateAfterTime);
                if (animator != null)
                    animator.SetInteger("state", nextState);
                curState = nextState;
            }
            else
            {
                curState = state;
            }
        }
    }
}
