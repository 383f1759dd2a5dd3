using System.Collections;
using System.Collections.Generic;
using DalveRa;
using UnityEngine;

/// <summary>
/// Presents a spin's wins once the reels have landed: a win record (WMWinInfo) for each win line
/// of CurrentGame.WinLines, with its score from LinesScore, its length from WinLinesLength and its
/// cells from the slot's line mask (ordered along the line, reversed for a win counted from the
/// right), and one for the scatter win (line 0) when there is one. The whole list goes out first
/// (EVENT_WIN_SYMBOLS), then each win (EVENT_WIN), one line delay apart. A decor pauses it while an
/// animation of its own plays before the wins.
/// </summary>
public class SlotLinesManager : MonoBehaviour
{
    private Coroutine presenting;
    private bool paused;

    /// <summary>
    /// True while the wins are being presented.
    /// </summary>
    public bool IsPresenting { get; private set; }

    public void SetAnimationPause(bool pause)
    {
        paused = pause;
    }

    /// <summary>
    /// Ends a presentation under way and any pause.
    /// </summary>
    public void ResetState()
    {
        if (presenting != null)
        {
            StopCoroutine(presenting);
            presenting = null;
        }
        IsPresenting = false;
        paused = false;
    }

    public void ShowWins(CurrentSlotInfo slotInfo, Vector2 reelsSize)
    {
        ResetState();
        IsPresenting = true;
        presenting = StartCoroutine(Present(slotInfo, reelsSize));
    }

    private IEnumerator Present(CurrentSlotInfo slotInfo, Vector2 reelsSize)
    {
        while (paused)
        {
            yield return null;
        }
        List<WMWinInfo> wins = BuildWins(slotInfo, reelsSize);
        EventMessenger.Broadcast<List<WMWinInfo>>(EventMessenger.EVENT_WIN_SYMBOLS, wins);
        foreach (WMWinInfo win in wins)
        {
            while (paused)
            {
                yield return null;
            }
            EventMessenger.Broadcast<WMWinInfo>(EventMessenger.EVENT_WIN, win);
            yield return new WaitForSeconds(slotInfo.lineDelay);
        }
        presenting = null;
        IsPresenting = false;
    }

    private static List<WMWinInfo> BuildWins(CurrentSlotInfo slotInfo, Vector2 reelsSize)
    {
        var wins = new List<WMWinInfo>();
        CurrentGameState game = GameState.CurrentGame;
        int cells = (int)(reelsSize.x * reelsSize.y);
        for (int i = 0; i < game.WinLines.Count; i++)
        {
            int line = game.WinLines[i];
            if (line == 0)
            {
                continue;
            }
            var lineCells = new List<int>();
            int mask = slotInfo.linesIndex[line - 1];
            for (int cell = 0; cell < cells; cell++)
            {
                if ((mask & 1 << cell) != 0)
                {
                    lineCells.Add(cell);
                }
            }
            int length = game.WinLinesLength[i];
            if (length < 0)
            {
                lineCells.Reverse();
            }
            wins.Add(new WMWinInfo
            {
                line = line,
                index = i,
                symbols = lineCells.ToArray(),
                amount = game.LinesScore[line],
                winLinesCount = length
            });
        }
        if (GameState.FreeGame.ScatterScore > 0)
        {
            wins.Add(new WMWinInfo
            {
                line = 0,
                index = game.WinLines.Count,
                symbols = new int[0],
                amount = GameState.FreeGame.ScatterScore,
                winLinesCount = 0
            });
        }
        return wins;
    }
}
