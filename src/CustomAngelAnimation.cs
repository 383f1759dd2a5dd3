/*
 * For each wild position saved for the free game, flies an angel sideways from the respawn point
 * to above that reel cell, then down onto it. It then writes heartIndex into that cell's
 * ReelSymbols entry, redraws the reels, and flies the angel sideways out to the exit's x. Start
 * caches the winning icons' world positions, and Play uses them as targets by index, so Start must
 * run before Play. CloseFreeSpinMessage writes the same heart symbol into each saved position
 * again and redraws, so the hearts stay after the animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DalveRa;

public class CustomAngelAnimation : CustomSlotAnimation
{
    [SerializeField] Transform angelParent;
    [SerializeField] GameObject angel;
    [SerializeField] GameObject angelWithHeart;
    [SerializeField] WinningIcon[] winningIcons;

    /// <summary>
    /// World positions of winningIcons, filled once in Start; icons moved later keep their cached
    /// positions here.
    /// </summary>
    Vector3[] iconPositions;

    [SerializeField] Transform respawn;
    [SerializeField] Transform exit;
    [SerializeField] float speed;
    /// <summary>
    /// Symbol id written into ReelSymbols at each wild position; defaults to 10.
    /// </summary>
    [SerializeField] int heartIndex = 10;

    void Start()
    {
        iconPositions = new Vector3[winningIcons.Length];
        for (int i = 0; i < winningIcons.Length; i++)
        {
            iconPositions[i] = winningIcons[i].transform.position;
        }
    }

    public override IEnumerator Play()
    {
        if (GameState.FreeGame.WildPositions != null && GameState.FreeGame.WildPositions.Count > 0)
        {
            List<int> positions = GameState.FreeGame.WildPositions;
            foreach (int wildPos in positions)
            {
                SoundManager.Instance.Play("freespin:fly");
                angelParent.position = respawn.position;
                angelWithHeart.SetActive(true);

                // Wild positions are 1-based: position 1 uses iconPositions[0] and ReelSymbols[0].
                Vector3 iconPosition = iconPositions[wildPos - 1];
                Vector3 targetPosition = iconPosition;
                targetPosition.y = respawn.position.y;

                float time = 0;
                // Duration is horizontal distance over speed; e.g. respawn x 8, target x 2, speed
                // 4 gives 1.5 s. When the target lies right of respawn the value is zero or
                // negative and the loop does not run.
                float timeLimit = (respawn.position.x - targetPosition.x) / speed;
                while (time < timeLimit)
                {
                    time += Time.deltaTime;
                    // On the last frame time/timeLimit can pass 1; Vector3.Lerp clamps it, so the
                    // angel ends exactly on targetPosition.
                    angelParent.position = Vector3.Lerp(respawn.position, targetPosition, time / timeLimit);

                    yield return new WaitForEndOfFrame();
                }

                time = 0;
                // Descent time is the vertical drop over the same speed, so both legs move at one
                // pace.
                timeLimit = (targetPosition.y - iconPosition.y) / speed;
                while (time < timeLimit)
                {
                    time += Time.deltaTime;
                    angelParent.position = Vector3.Lerp(targetPosition, iconPosition, time / timeLimit);

                    yield return new WaitForEndOfFrame();
                }

                angelWithHeart.SetActive(false);
                angel.SetActive(true);
                // Swapping the symbol before RedrawReels makes the heart appear as the angel hands
                // it over.
                GameState.CurrentGame.ReelSymbols[wildPos - 1] = heartIndex;
                CommonHelper.SlotController.SlotReelsManager.RedrawReels();

                yield return new WaitForSeconds(1.0f);

                time = 0;
                targetPosition = exit.position;
                targetPosition.y = iconPosition.y;
                // The exit leg keeps the icon's height and takes only the x of exit.
                timeLimit = (iconPosition.x - targetPosition.x) / speed;
                while (time < timeLimit)
                {
                    time += Time.deltaTime;
                    angelParent.position = Vector3.Lerp(iconPosition, targetPosition, time / timeLimit);

                    yield return new WaitForEndOfFrame();
                }
                angel.SetActive(false);

                yield return new WaitForSeconds(2.0f);

                // The fly sound starts at the top of each iteration and is stopped only here,
                // after the two-second pause.
                SoundManager.Instance.Stop("freespin:fly");
            }
        }
    }

    public override void CloseFreeSpinMessage()
    {
        angel.SetActive(false);
        // Перерисовываем барабаны, восстанавливая сердечки на своих местах по сбохранившейся позиции
        if (GameState.FreeGame.WildPositions != null && GameState.FreeGame.WildPositions.Count > 0)
        {
            List<int> positions = GameState.FreeGame.WildPositions;
            foreach (int wildPos in positions)
            {
                GameState.CurrentGame.ReelSymbols[wildPos - 1] = heartIndex;
                CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            }
        }
    }
}
