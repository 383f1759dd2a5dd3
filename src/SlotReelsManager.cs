using System.Collections.Generic;
using DalveRa;
using UnityEngine;

/// <summary>
/// The reels of a slot scene: the children of this object, left to right, each holding its cells
/// top to bottom (a SpriteRenderer and a SlotAnimationPlayer each); a reel with more than three
/// cells shows its middle three. Cell numbers run reel * 3 + row, as in CurrentGame.ReelSymbols,
/// and a cell shows icons[symbol - 1] of the current icon set (the slot's, until FillIcons).
/// Spinning scrolls random icons down; landing stops the reels left to right on the spin's
/// symbols, telling each cell (EVENT_SET_ICON) and then the reel (EVENT_STOP_REEL) as it stops.
/// </summary>
public class SlotReelsManager : MonoBehaviour
{
    private const int Rows = 3;

    /// <summary>
    /// Steps the first reel still turns once landing starts; each next reel turns stopSteps more.
    /// </summary>
    [SerializeField] private int spinSteps = 8;
    [SerializeField] private int stopSteps = 3;

    private readonly List<ReelInfo> reels = new List<ReelInfo>();
    private CurrentSlotInfo slotInfo;
    private Sprite[] icons;
    private List<int> shownSymbols = new List<int>();
    private bool landing;
    private float stepTime;

    /// <summary>
    /// True from StartSpin until every reel has stopped.
    /// </summary>
    public bool IsSpinning { get; private set; }

    private void Awake()
    {
        foreach (Transform reel in transform)
        {
            var info = new ReelInfo { reel = reel.gameObject, targetPosition = reel.localPosition.y, spinning = false };
            int first = reel.childCount > Rows ? (reel.childCount - Rows) / 2 : 0;
            for (int row = 0; row < Rows && first + row < reel.childCount; row++)
            {
                GameObject cell = reel.GetChild(first + row).gameObject;
                info.slot.Add(new ReelSlotInfo(cell, cell.GetComponent<SpriteRenderer>(), cell.GetComponent<SlotAnimationPlayer>()));
            }
            // A cell's size is the distance between two cells (one unit when they overlap).
            float spacing = info.slot.Count > 1 ? Mathf.Abs(info.slot[0].Transform.localPosition.y - info.slot[1].Transform.localPosition.y) : 0f;
            float size = spacing > 0f ? spacing : 1f;
            info.slotSize = new Vector2(size, size);
            reels.Add(info);
        }
    }

    public CurrentSlotInfo GetSlotInfo()
    {
        if (slotInfo == null)
        {
            GameObject container = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = container != null ? container.GetComponent<CurrentSlotInfo>() : null;
        }
        return slotInfo;
    }

    /// <summary>
    /// x: reels, y: rows.
    /// </summary>
    public Vector2 GetReelsSize()
    {
        return new Vector2(reels.Count, Rows);
    }

    /// <summary>
    /// The icon set the cells are drawn from from now on.
    /// </summary>
    public void FillIcons(Sprite[] iconSet)
    {
        icons = iconSet;
    }

    /// <summary>
    /// Draws CurrentGame.ReelSymbols on the cells.
    /// </summary>
    public void RedrawReels()
    {
        Draw(GameState.CurrentGame.ReelSymbols);
    }

    public void StartSpin()
    {
        landing = false;
        stepTime = 0f;
        IsSpinning = true;
        foreach (ReelInfo reel in reels)
        {
            reel.spinning = true;
            reel.currentStep = 1;
            reel.endStep = int.MaxValue;
        }
    }

    /// <summary>
    /// Lands the reels on CurrentGame.ReelSymbols, one after another.
    /// </summary>
    public void Land()
    {
        landing = true;
        shownSymbols = new List<int>(GameState.CurrentGame.ReelSymbols);
        for (int i = 0; i < reels.Count; i++)
        {
            reels[i].endStep = reels[i].currentStep + spinSteps + i * stopSteps;
        }
    }

    /// <summary>
    /// Stops every reel at once on what it showed before the spin, telling nobody (a failed spin).
    /// </summary>
    public void Halt()
    {
        foreach (ReelInfo reel in reels)
        {
            reel.spinning = false;
            ResetPosition(reel);
        }
        Draw(shownSymbols);
        IsSpinning = false;
    }

    private void Update()
    {
        if (!IsSpinning)
        {
            return;
        }
        float stepLength = reels[0].slotSize.y / GetSlotInfo().slotSpeed;
        stepTime += Time.deltaTime;
        int steps = (int)(stepTime / stepLength);
        stepTime -= steps * stepLength;
        bool anySpinning = false;
        for (int i = 0; i < reels.Count; i++)
        {
            ReelInfo reel = reels[i];
            for (int s = 0; s < steps && reel.spinning; s++)
            {
                reel.currentStep++;
                if (landing && reel.currentStep >= reel.endStep)
                {
                    Stop(i);
                }
                else
                {
                    ShiftDown(reel);
                }
            }
            if (reel.spinning)
            {
                // Between two steps the reel slides down by the part of a cell already turned.
                Vector3 position = reel.reel.transform.localPosition;
                position.y = reel.targetPosition - stepTime / stepLength * reel.slotSize.y;
                reel.reel.transform.localPosition = position;
                anySpinning = true;
            }
        }
        IsSpinning = anySpinning;
    }

    private void ShiftDown(ReelInfo reel)
    {
        Sprite[] set = IconSet();
        for (int row = reel.slot.Count - 1; row > 0; row--)
        {
            int above = reel.slot[row - 1].iconIndex;
            reel.slot[row].SetIcon(set, above);
        }
        reel.slot[0].SetIcon(set, Random.Range(0, set.Length));
    }

    private void Stop(int index)
    {
        ReelInfo reel = reels[index];
        reel.spinning = false;
        ResetPosition(reel);
        List<int> symbols = GameState.CurrentGame.ReelSymbols;
        for (int row = 0; row < reel.slot.Count; row++)
        {
            int cell = index * Rows + row;
            DrawCell(reel.slot[row], symbols[cell]);
            EventMessenger.Broadcast<int>(EventMessenger.EVENT_SET_ICON, cell);
        }
        EventMessenger.Broadcast<int>(EventMessenger.EVENT_STOP_REEL, index);
    }

    private void ResetPosition(ReelInfo reel)
    {
        Vector3 position = reel.reel.transform.localPosition;
        position.y = reel.targetPosition;
        reel.reel.transform.localPosition = position;
    }

    private void Draw(List<int> symbols)
    {
        if (symbols == null || symbols.Count < reels.Count * Rows)
        {
            return;
        }
        for (int i = 0; i < reels.Count; i++)
        {
            for (int row = 0; row < reels[i].slot.Count; row++)
            {
                DrawCell(reels[i].slot[row], symbols[i * Rows + row]);
            }
        }
        shownSymbols = new List<int>(symbols);
    }

    /// <summary>
    /// A symbol outside the icon set (such as 0) leaves the cell as it is.
    /// </summary>
    private void DrawCell(ReelSlotInfo cell, int symbol)
    {
        Sprite[] set = IconSet();
        if (symbol >= 1 && symbol <= set.Length)
        {
            cell.SetIcon(set, symbol - 1);
        }
    }

    private Sprite[] IconSet()
    {
        if (icons == null)
        {
            icons = GetSlotInfo().icons;
        }
        return icons;
    }
}
