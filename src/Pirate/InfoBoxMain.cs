/*
 * Drives the main info panel, which shows one of four children at a time: a hint, a win line, the
 * risk prompt or the bet prompt. SpinMessage shows a random hint, and WinMessage shows the winning
 * line's icons, number and amount. After the last win line, ShowWinLinesInfo switches to a bonus
 * notice or the risk prompt. The bonus flag remembers a shown notice, so the next OnEnable with a
 * nonzero win opens on the risk prompt instead of the bet prompt. Start fetches the
 * CurrentSlotInfo from the SlotContainer-tagged object, whose line masks WinMessage reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DalveRa;

namespace Pirate
{
    public class InfoBoxMain : BaseSlotBehaviour
    {
        [SerializeField] GameObject infoCommon,
                                    infoWin,
                                    infoRisk,
                                    infoBet;

        [SerializeField] SpriteRenderer infoCommonRenderer;
        [SerializeField] Sprite wildCardInfoSprite;
        [SerializeField] Sprite barrelIconInfoSprite;
        [SerializeField] Sprite chestIconInfoSprite;

        [SerializeField] Sprite barrelBonusInfoSprite;
        [SerializeField] Sprite chestBonusInfoSprite;

        [SerializeField] UITable winLineTable;
        [SerializeField] UI2DSprite[] iconPlaces;
        [SerializeField] Sprite[] icons;
        [SerializeField] UILabel lineNumberLabel;
        [SerializeField] UILabel lineScoreLabel;

        bool bonus = false;

        /// <summary>
        /// Grid is 5 reels by 3 rows, so line masks use bits 0 to 14.
        /// </summary>
        const int reelsNum = 5;
        const int rowsNum = 3;

        CurrentSlotInfo slotInfo;

        void Start()
        {
            ResetState();
            ShowInfo();

            GameObject slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
        }

        void OnEnable()
        {
            if (bonus && GameState.CurrentGame.TotalWinScore > 0) 
            {
                ShowTakeOrWin();
                bonus = false;
            }

            else
            {
                ResetState();
                infoBet.SetActive(true);
            }
        }

        public override void SpinMessage()
        {
            ShowInfo();
        }

        public override void WinMessage( WMWinInfo info )
        {
            var positions = new List<int>();
            // info.line is 1-based. Each mask marks cells of the 15-cell grid, so a mask of 0b101
            // gives cells 0 and 2.
            // A scatter win (line 0) has no line, so no cells and no icons.
            var lineMask = info.line > 0 ? slotInfo.linesIndex[info.line - 1] : 0;

            for (int i = 0; i < reelsNum * rowsNum; i++)
            {
                if ((1 << i & lineMask) != 0)
                {
                    positions.Add(i);
                }
            }

            // This line's slot in WinLines selects its WinLinesLength entry; a line not found
            // gives -1 and a length of 0.
            int index = GameState.CurrentGame.WinLines.ToList().IndexOf(info.line);
            var symbolAmount = index >= 0 ? GameState.CurrentGame.WinLinesLength[index] : 0;
            // A negative length reverses the cell order and makes the loop fill iconPlaces from
            // the end; e.g. five places and length -3 show places 4, 3 and 2 and hide 1 and 0.
            if (symbolAmount < 0)
            {
                positions.Reverse();
            }

            for (int i = 0; i < iconPlaces.Length; i++)
            {
                var icon = iconPlaces[symbolAmount > 0 ? i : iconPlaces.Length - 1 - i];
                // The sprite comes from the 1-based symbol id at that cell; places beyond the
                // line's cells get null.
                icon.sprite2D = i < positions.Count ? icons[GameState.CurrentGame.ReelSymbols[positions[i]] - 1] : null;

                if (i < Mathf.Abs(symbolAmount))
                {
                    icon.gameObject.SetActive(true);
                }
                else
                {
                    icon.gameObject.SetActive(false);
                }
            }

            lineNumberLabel.text = info.line.ToString();
            lineScoreLabel.text = StringUtil.FormatMoney(info.amount);

            infoRisk.SetActive(false);
            infoCommon.SetActive(false);
            infoBet.SetActive(false);
            infoWin.SetActive(true);

            // Lays the table out again after icons were shown or hidden.
            winLineTable.Reposition();

            // last is true only for the final entry of WinLines, so only that coroutine moves on
            // to the bonus or risk prompt.
            StartCoroutine(ShowWinLinesInfo(info, index == (GameState.CurrentGame.WinLines.Count - 1)));
        }

        IEnumerator ShowWinLinesInfo( WMWinInfo info, bool last )
        {
            yield return new WaitForSeconds(1.0f);

            // check free spin
            if (last) 
            {
                if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
                {
                    bonus = true;
                    ShowBonus();
                }

                else
                {
                    ShowTakeOrWin();
                }
            }
        }

        void ShowBonus()
        {
            ResetState();

            // Only the first super game decides the notice; any keyword other than "superbarrel"
            // shows the chest notice.
            if (GameState.CurrentGame.CurrentSuperGames[0].Keyword == "superbarrel")
            {
                infoCommonRenderer.sprite = barrelBonusInfoSprite;
            }
            else
            {
                infoCommonRenderer.sprite = chestBonusInfoSprite;
            }

            infoCommon.SetActive(true);
        }

        public override void SpinCompleteMessage()
        {
            // When there are win lines, the panel change is left to the ShowWinLinesInfo
            // coroutine.
            if (GameState.CurrentGame.WinLines.Count == 0)
            {
                if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
                {
                    bonus = true;
                    ShowBonus();
                }

                else
                {
                    ResetState();
                    infoBet.SetActive(true);
                }
            }
        }

        void ShowTakeOrWin()
        {
            ResetState();
            infoRisk.SetActive(true);
            // Cancels pending ShowWinLinesInfo coroutines so none can switch the panel afterwards.
            StopAllCoroutines();
        }

        void ShowInfo()
        {
            ResetState();

            // Integer Random.Range excludes the upper bound, so cases 0 to 2 cover every result.
            switch (Random.Range(0, 3))
            {
                case 0:
                    infoCommonRenderer.sprite = wildCardInfoSprite;
                    break;
                case 1:
                    infoCommonRenderer.sprite = barrelIconInfoSprite;
                    break;
                case 2:
                    infoCommonRenderer.sprite = chestIconInfoSprite;
                    break;
            }
            
            infoCommon.SetActive(true);
            StopAllCoroutines();
        }

        void ResetState()
        {
            infoRisk.SetActive(false);
            infoWin.SetActive(false);
            infoCommon.SetActive(false);
            infoBet.SetActive(false);
        }
    }
}
