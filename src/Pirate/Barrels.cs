/*
 * Treats each child transform as a barrel in a ring. SelectBarrel moves the highlight step by
 * step, 0.5 seconds per step, then either reveals a reward colour under the cover or plays the
 * lose state. current persists between calls until Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

namespace Pirate
{
    public class Barrels : MonoBehaviour
    {
        [SerializeField]
        private Animator cover;

        private Transform coverTransform;

        private List<Barrel> barrels;
        private int current;

        private class Barrel
        {
            public Vector3 position;
            public Animator animator;
            public bool full;

        }

        /// <summary>
        /// Runs from Awake and again on every OnEnable; the highlighted barrel is unselected before
        /// current returns to 0.
        /// </summary>
        public void Reset()
        {
            foreach (var barrel in barrels)
            {
                barrel.full = false;
                barrel.animator.SetBool("Selected", false);
                barrel.animator.SetTrigger("Reset");
            }
            Unselect();
            current = 0;
        }


        private void OnEnable()
        {
            Reset();
        }

        // Use this for initialization
        void Awake()
        {
            barrels = new List<Barrel>();
            foreach (Transform t in transform)
            {
                barrels.Add(new Barrel
                {
                    position = t.localPosition,
                    animator = t.GetComponent<Animator>()
                });
            }
            coverTransform = cover.transform;
            Reset();
        }

        private void Unselect()
        {
            barrels[current].animator.SetBool("Selected", false);
        }

        private void Select()
        {
            barrels[current].animator.SetBool("Selected", true);
        }

        public float SelectBarrel(int step, string rewardColor = "")
        {
            StartCoroutine(SelectBarrels(step, rewardColor));
            // Estimated duration of the coroutine: 4 steps give 4 × 0.5 + 1.5 = 3.5 seconds.
            return step * 0.5f + 1.5f;
        }

        private IEnumerator SelectBarrels(int step, string rewardColor = "")
        {
            for (int i = 0; i < step; i++)
            {
                Unselect();
                current++;
                // Wraps around the ring, so with 6 barrels stepping from 5 lands on 0.
                current = current % barrels.Count;
                Select();
                SoundManager.Instance.Play("bonus:barrel:select:" + (i + 1));
                yield return new WaitForSeconds(0.5f);
            }
            // An empty colour is the lose branch; BarrelsBonusController passes one when the
            // symbol maps below 0.
            if (rewardColor != string.Empty)
            {
                coverTransform.localPosition = barrels[current].position;
                SoundManager.Instance.Play("bonus:barrel:win");
                cover.SetTrigger("Break");
                barrels[current].animator.SetTrigger(rewardColor);
            }
            else
            {
                SoundManager.Instance.Play("bonus:barrel:lose");
                barrels[current].animator.SetBool("BonusEnd", true);
            }

        }
    }
}
