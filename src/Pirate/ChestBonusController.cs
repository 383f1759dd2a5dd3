/*
 * Runs a chest-picking bonus. On enable it shows the reel symbols on a fake reel, activates one
 * chest per symbol 10 (up to five) and starts the pirate's intro. Open sends a pick through
 * ServerHelper.SafeBonusGame; its callback plays a win or lose animation and stores the returned
 * Score and Coef in that chest's BonusWinAnimation. allChestBlocked locks input between a pick and
 * its timed unblock, and lastOpenedChestIndex ties the pick to the delayed SetScore. When Lives
 * reaches zero, score animations and BonusEnded are scheduled; BonusEnded resets the chests and
 * calls bonusChanger.EndBonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DalveRa;

namespace Pirate
{

    public class ChestBonusController : MonoBehaviour
    {

        [SerializeField] Sprite[] icons;
        [SerializeField] GameObject fakeReelParent;
        [SerializeField] Animator[] chests;
        [SerializeField] Animator pirate;

        [SerializeField] BonusWinAnimation[] chestScoreAnimations;
        [SerializeField] BonusChanger bonusChanger;

        SpriteRenderer[] reelIcons;

        /// <summary>
        /// Per-chest flags indexed like chests; a true entry makes Open ignore that chest.
        /// </summary>
        bool[] chestOpened;
        UILabel[] chestPoints;

        bool allChestBlocked;

        int lastOpenedChestIndex;

        bool showScoreAnimations;
        double startScore;

        void Awake()
        {
            UnblockAllChest();

            reelIcons = fakeReelParent.GetComponentsInChildren<SpriteRenderer>();

            chestOpened = new bool[chests.Length];
            chestPoints = new UILabel[chests.Length];
            for (int i = 0; i < chests.Length; i++)
            {
                chestPoints[i] = chests[i].GetComponentInChildren<UILabel>();
                // Replaces the serialized entries with each chest's own component, so this array
                // needs at least as many slots as chests.
                chestScoreAnimations[i] = chests[i].GetComponent<BonusWinAnimation>();
            }
            // Reset uses chestOpened and chestPoints, which must be created first.
            Reset();
        }

        void PlayScoreAnimations()
        {
            showScoreAnimations = true;
            // Puts the info bar win back to the value saved when the bonus began, before the chest
            // totals animate.
            CommonHelper.SlotMenuInfoBar.Win = startScore;
            foreach (BonusWinAnimation animation in chestScoreAnimations)
                animation.PlayWinAnimationMessage();
        }

        void OnEnable()
        {
            UnblockAllChest();
            Reset();

            int i = 0;
            List<int> reelSymbols = GameState.CurrentGame.ReelSymbols;
            if (reelSymbols.Count == 0)
                return;

            // Установка иконок на барабанах
            foreach (var icon in reelIcons)
            {
                // Symbols are 1-based, so symbol 1 uses icons[0]; reelIcons must not outnumber
                // reelSymbols.
                int index = reelSymbols[i] - 1;
                icon.sprite = icons[index];
                i++;
            }

            // Активирование сундуков
            int chestNumber = Mathf.Min(reelSymbols.Count(x => x == 10), 5);
            for (i = 0; i < chestNumber; i++)
            {
                chests[i].gameObject.SetActive( true );
                chests[i].SetTrigger( "Reset" );
            }

            // Анимация начала бонуса с сундуками
            pirate.Play("StartChestBonus");

            showScoreAnimations = false; 
            // Saved here so PlayScoreAnimations can restore the displayed win.
            startScore = CommonHelper.SlotMenuInfoBar.Win;
            for (i = 0; i < chestScoreAnimations.Length; i++)
            {
                chestScoreAnimations[i].Score = 0;
                chestScoreAnimations[i].Coef = 0;
            }
        }

        void Update()
        {
            // A zero Score marks the last pick as empty; that chest's label is left alone while
            // the other opened chests show their Coef each frame.
            bool chestMissed = GameState.BonusGame.Score == 0;
            int missedChestIndex = chestMissed ? lastOpenedChestIndex : -1;
            if (showScoreAnimations)
            {
                for (int i = 0; i < chestScoreAnimations.Length;i++ )
                {
                    if (chestOpened[i] && i != missedChestIndex)
                    {
                        chestPoints[i].text = chestScoreAnimations[i].Coef.ToString();
                    }
                }
            }
        }

        void UnblockAllChest()
        {
            allChestBlocked = false;
        }

        public void Open( Animator chest )
        {
            var idx = chests.ToList().IndexOf(chest);
            if (chestOpened[idx] || allChestBlocked)
                return;

            lastOpenedChestIndex = idx;
            // Blocks picks until the reply; only a winning reply schedules UnblockAllChest, so
            // after a losing pick chests stay blocked until BonusEnded.
            allChestBlocked = true;
            chestOpened[idx] = true;

            ServerHelper.SafeBonusGame(() =>
            {
                // Звук открытия сундука
                SoundManager.Instance.Play("bonus:chest:open");

                if (GameState.BonusGame.Score > 0)
                {
                    // пират стреляет из капитанской пушки
                    pirate.Play("CannonShot");

                    // Анимация выигрыша
                    chest.Play( "OpeningWin" );
                    // SetScore reads lastOpenedChestIndex when it runs, 0.8 s later; input
                    // unblocks at 1 s, after it, so no new pick can change that index first.
                    Invoke("SetScore", 0.8f);
                    Invoke("UnblockAllChest", 1f);
                }

                else
                {
                    // Показ пустых сундуков
                    for (int i = 0; i < chestOpened.Length; i++)
                    {
                        if (!chestOpened[i])
                        {
                            chests[i].Play("StaticWithoutArrow");
                        }
                    }

                    chest.Play( "OpeningLose" );
                    pirate.Play("EndChestBonus");
                }

                chestScoreAnimations[idx].Score = GameState.BonusGame.Score;
                chestScoreAnimations[idx].Coef = GameState.BonusGame.Coef;

                if (GameState.BonusGame.Lives == 0)
                {
                    Invoke("PlayScoreAnimations", 0.85f);
                    // Delay grows one second per opened chest; e.g. three opened chests end the
                    // bonus after 3.9 s.
                    Invoke("BonusEnded", ( chestOpened.Count(x => x) * 1f + 0.9f ));
                }

            }, () =>
            {
                // In the second callback, CancelInvoke drops every pending Invoke on this
                // behaviour, so no scheduled SetScore, unblock or end call fires after BonusEnded.
                CancelInvoke();
                BonusEnded();
            }, "safe");
        }

        void SetScore()
        {
            // Звук выигрыша
            SoundManager.Instance.Play("bonus:chest:win");

            // Shows GameState's current Coef, not the value stored on the chest's animation.
            chestPoints[lastOpenedChestIndex].text = GameState.BonusGame.Coef.ToString();
        }

        void Reset()
        {
            for (int i = 0; i < chests.Length; i++)
            {
                chests[i].gameObject.SetActive( false );
                chestOpened[i] = false;
                chestPoints[i].text = string.Empty;
            }
        }

        void BonusEnded()
        {
            UnblockAllChest();
            Reset();
            bonusChanger.EndBonus();
        }
    }
}
