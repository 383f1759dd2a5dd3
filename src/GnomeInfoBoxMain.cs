using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DalveRa;

/// <summary>
/// Info bar for the main game: idle, line win, take-or-risk, and super game.
/// </summary>
public class GnomeInfoBoxMain : BaseSlotBehaviour {

    public GameObject infoGame;
    public GameObject infoWin;
    public GameObject infoRisk;
    public GameObject infoBet;
    public GameObject infoSuper;

    public UILabel lineNumberLabel;
    public UILabel lineScoreLabel;
    public UI2DSprite[] icons;
    public UITable winLineTable;

    private CurrentSlotInfo _slotInfo;
    private float _lineDelay;
    private float _nextLineTime;

    private const int reelsNum = 5;
    private const int rowsNum = 3;

    void Start() {
        ResetState();
        ShowDoubleGameInfo();
        GameObject slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
        _slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();

        if (_slotInfo == null) {
            LogUtil.W(this, "Cant find 'CurrentSlotInfo'");
        }
        _lineDelay = _slotInfo.lineDelay;
        LogUtil.D("[Gnome.GnomeInfoBoxMain] _lineDelay => " + _lineDelay);
    }

    public override void DoubleMessage() {
        ShowDoubleGameInfo();
    }

    public override void SpinMessage() {
        ShowDoubleGameInfo();
    }

    public override void WinMessage(WMWinInfo info) {
        ResetState();

        List<int> lineCells = new List<int>();
        // Line numbers are 1-based. linesIndex holds a bitmask of the cells on each line, and set
        // bit i adds cell index i in ascending order. For example, mask 0b101 gives cells 0 and 2.
        // A scatter win (line 0) has no line, so no cells and no icons.
        int lineMask = info.line > 0 ? _slotInfo.linesIndex[info.line - 1] : 0;
        for (int i = 0; i < reelsNum * rowsNum; i++) {
            if (((1 << i) & lineMask) != 0) {
                lineCells.Add(i);
            }
        }

        // A line win's line is in WinLines (a scatter win's is not). Its index selects the win
        // length, and it also tells whether this is the last line.
        var winIndex = GameState.CurrentGame.WinLines.ToList().IndexOf(info.line);
        int winLen = winIndex >= 0 ? GameState.CurrentGame.WinLinesLength[winIndex] : 0;

        // A negative length means the win counts from the other end, so the cell order is
        // reversed.
        if (winLen < 0) {
            lineCells.Reverse();
        }

        for (int i = 0; i < icons.Length; i++) {
            
            // When winLen is not positive, icons fill from the last slot backward. lineCells needs
            // at least icons.Length entries.
            UI2DSprite icon = icons[winLen > 0 ? i : icons.Length - 1 - i];
            // Symbol ids are 1-based, so 1 is subtracted to index the icon list.
            icon.sprite2D = i < lineCells.Count ? _slotInfo.icons[GameState.CurrentGame.ReelSymbols[lineCells[i]] - 1] : null;
            // Only the first |winLen| icons are shown. For example, -3 shows three icons.
            if (i < Mathf.Abs(winLen)) {
                icon.gameObject.SetActive(true);
            }
            else {
                icon.gameObject.SetActive(false);
            }
        }

        infoWin.SetActive(true);
        lineNumberLabel.text = info.line.ToString();
        lineScoreLabel.text = StringUtil.FormatMoney(info.amount, false);
        winLineTable.Reposition();
        // After the last win line has shown for 2 seconds, the bar switches to take-or-risk.
        StartCoroutine(ShowWinLinesInfo(info, winIndex == GameState.CurrentGame.WinLines.Count - 1));
    }

    IEnumerator ShowWinLinesInfo(WMWinInfo info, bool last) {
        yield return new WaitForSeconds(2f);
        if (last) {
            ShowTakeOrWin();
        }
    }

    public override void BonusMessage() {
        ShowSuperGame();
    }

    private void ShowSuperGame() {
        ResetState();
        infoSuper.SetActive(true);
        // Stopping coroutines here keeps a pending win-line timer from overwriting this panel.
        StopAllCoroutines();
    }

    private void ShowTakeOrWin() {
        ResetState();
        infoRisk.SetActive(true);
        StopAllCoroutines();
    }

    private void ShowDoubleGameInfo() {
        ResetState();
        infoGame.SetActive(true);
        StopAllCoroutines();
    }

    private void ResetState() {
        infoRisk.SetActive(false);
        infoWin.SetActive(false);
        infoGame.SetActive(false);
        infoBet.SetActive(false);
        infoSuper.SetActive(false);
    }
}
