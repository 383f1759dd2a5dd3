/*
 * Counts a bonus win up into the info bar's Win value over a set time while counting Coef down,
 * and can chain several counters. An instance with prev subscribes in Start to prev's
 * EndAnimation, so only the head of a chain reacts to the win-animation message, and each finished
 * counter starts the next. Callers set Score and Coef first. The run spends Score down to zero and
 * raises EndAnimation at the end, and also raises it at once when the object is inactive or Coef
 * is not positive.
 */
using UnityEngine;
using System;
using System.Collections;
using DalveRa;

public class BonusWinAnimation : BaseSlotBehaviour
{
    public event Action EndAnimation;

    [HideInInspector]
    public int Coef;
    [HideInInspector]
    public double Score;

    double initScore;
    double step;
    double delta;
    double bet;
    double prevScore;

    [SerializeField]
    private BonusWinAnimation prev;
    [SerializeField]
    private float animationTime;

    [SerializeField]
    private string audioClipName;


    void Start()
    {
        if (prev != null)
        {
            prev.EndAnimation += PlayAnimation;
        }
        return;
    }

    private void OnDestroy()
    {
        if (prev != null)
        {
            prev.EndAnimation -= PlayAnimation;
        }
        DeactivateListener();
        EndAnimation = null;
    }


    public override void PlayWinAnimationMessage()
    {
        if (prev == null)
        {
            if (this.gameObject.activeSelf)
            {
                PlayAnimation();
            }
            else if (EndAnimation != null)
            {
                EndAnimation();
            }
        }
    }

    void PlayAnimation()
    {
        delta = 0;
        prevScore = CommonHelper.SlotMenuInfoBar.Win;
        // step is the amount added per second, so the count lasts about animationTime seconds;
        // e.g. Score 100 and animationTime 2 give 50 per second.
        step = Score / animationTime;
        initScore = Score;

        if (Coef > 0)
        {
            // bet is the value of one Coef unit, used to recompute Coef from the remaining Score;
            // e.g. Score 100 with Coef 5 gives bet 20, so Coef drops by one for every 20 counted.
            bet = initScore / Coef;
            StartCoroutine(Play());
        }
        else if (EndAnimation != null)
        {
            EndAnimation();
        }
    }

    IEnumerator Play()
    {
        double current = step * Time.deltaTime;

        while (current < Score)
        {
            delta += current;
            Score -= current;
            int coef = (int)(Score / bet);
            // The sound plays only when the whole-number coefficient changes, not on every frame.
            if (Coef != coef)
            {
                Coef = coef;
                if (!string.IsNullOrEmpty(audioClipName))
                {
                    SoundManager.Instance.Play(audioClipName);
                }
            }
            CommonHelper.SlotMenuInfoBar.Win = prevScore + delta;
            yield return new WaitForEndOfFrame();

            current = step * Time.deltaTime;
        }
        Coef = 0;
        // Sets the exact final total, start plus full win, so per-frame step sizes cannot leave
        // the bar short.
        CommonHelper.SlotMenuInfoBar.Win = prevScore + initScore;
        Score = 0;
        if (EndAnimation != null)
        {
            EndAnimation();
        }
    }


}
