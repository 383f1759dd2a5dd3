/*
 * Drives the decoration around five reels of three rows: pay-line sprites, win frames and
 * overlays, info box text, sounds and the free-spin flow. SpinStartMessage counts down free spins
 * and resets the display. WinMessage queues each win and shows it, and Update then cycles through
 * the queued wins once per second. ShowWinLinesCompletedMessage awards free spins and runs
 * PostSpin. The first award swaps wild sprites in and plays the multiplier reel's intro; after the
 * final free spin, PostSpin shows the total and restores the icons. PostSpin clears
 * GameState.CurrentGame.IsDone while it runs and sets it again when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using DalveRa;

namespace SecretElixir {

	public class ReelsDecor : BaseSlotBehaviour {

		/// <summary>
		/// Scatter symbol id; three or more on screen award free spins.
		/// </summary>
		private const int SCATTER = 12;
		private const int REELS_NUM = 5;
		private const int ROWS_NUM = 3;

        [SerializeField]
        private GameObject[] linesPl;
		[SerializeField]
		private GameObject foreground;
		[SerializeField]
		private GameObject foreground_f;
		[SerializeField]
		private MultiplierReel lastReel;
		[SerializeField]
		private SpriteRenderer[] lines;
		[SerializeField]
		private Sprite[] frames;
		[SerializeField]
		private WinningIcon[] winningOverlay;
		[SerializeField]
		private LineScore lineScoreObject;
		[SerializeField]
		private GameObject transparentBack;

		private bool timerActive = false;

		private float time;

		/// <summary>
		/// Found in Start through the SlotContainer tag; it supplies the base icon sprites.
		/// </summary>
		private CurrentSlotInfo slotInfo;

		/// <summary>
		/// Wins received this spin. Update cycles through them, and Reset replaces the list.
		/// </summary>
		private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();

        [SerializeField]
        private UILabel infobox;
        [SerializeField]
        private GameObject bigWinObject;
        [SerializeField]
        private UILabel bigWin;

        /// <summary>
        /// Index into winLinesInfo of the win on display. It is -1 after Reset, so the first
        /// WinMessage makes it 0.
        /// </summary>
        private int currentInfoIndex = -1;
		/// <summary>
		/// Free spins left; decremented at each spin start.
		/// </summary>
		private int freespin;
		/// <summary>
		/// Value of freespin before the last decrement, restored by
		/// ReturnFreeSpinValueBeforeDisconnect.
		/// </summary>
		private int oldFreespin;
		private int freespinFullCount;
		/// <summary>
		/// True on the spin that first awards free spins; FreeSpin then plays the intro.
		/// </summary>
		private bool first;
		/// <summary>
		/// Set when the final free spin starts, so that spin's PostSpin plays the end sequence.
		/// </summary>
		private bool last;
		/// <summary>
		/// Sum of win amounts, kept across free spins. It is zeroed after a normal spin's PostSpin,
		/// at the end of free games, and on close.
		/// </summary>
		private double totalScore;

		/// <summary>
		/// Seconds each queued win stays on screen before Update shows the next one.
		/// </summary>
		private float timer = 1f;

		[SerializeField]
		private string goodLuckText;
		[SerializeField]
		private string creditsWonText;
		[SerializeField]
		private string placeYourBetText;
		[SerializeField]
		private string freespinOfText;

		private SpriteRenderer currentLine;
		List<WMWinInfo> infoList;

		List<int> symbols = new List<int>();

		[SerializeField]
		Sprite[] wildSprites;

		void Start () {
			GameObject slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
			slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
            HideAllFrames(true);
			bigWinObject.SetActive(false);
		}

		/// <summary>
		/// Copies the first 24 base icons and overwrites indices from 0 and from 12 with the wild
		/// sprites; two wild sprites replace indices 0, 1, 12 and 13. slotInfo.icons needs at least
		/// 24 entries.
		/// </summary>
		private void SetWildIcon()
		{
			foreground.SetActive(false);
			foreground_f.SetActive(true);
			Sprite[] iconSprites = new Sprite[24];
			Array.Copy(slotInfo.icons, iconSprites, 24);
			for (int i = 0; i < wildSprites.Length; i++)
			{
				iconSprites[i + 0] = wildSprites[i];
				iconSprites[i + 12] = wildSprites[i];
			}

			CommonHelper.SlotController.SlotReelsManager.FillIcons(iconSprites);
		}

		private void ResetSlotIcons()
		{
			foreground.SetActive(true);
			foreground_f.SetActive(false);
			CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
			CommonHelper.SlotController.SlotReelsManager.RedrawReels();
		}

		public override void StopReelMessage(int key){
            // Counts scatters among the stopped reel's three symbols, key*3 to key*3+2, to choose
            // between a reel-specific scatter sound and the plain stop sound.
            int countScatter = GameState.CurrentGame.ReelSymbols.GetRange(key * ROWS_NUM, ROWS_NUM).Count(x=> x == SCATTER);

            SoundManager.Instance.Play(countScatter > 0 ? "scatter:" + key : "reel:stop");
        }

		public override void SpinMessage() {
			Reset();

			// The good-luck text is set only outside free games; the flag last counts as inside.
			if (freespin <= 0 && !last) {
				infobox.text = Localization.Get (goodLuckText);
			}
			SoundManager.Instance.Stop("risk:wait");

            CommonHelper.SlotMenuInfoBar.Win = totalScore;
		}

		public override void MaxBetMessage()
		{
			StartCoroutine(ShowGameLines(false));
		}

		public override void LinesMessage(int delta)
		{
			StartCoroutine(ShowGameLines(true));
		}

		/// <summary>
		/// Waits to the end of the frame before reading GameState.CurrentGame.Lines. Line sprites
		/// are shown only when showLines is true, but the linesPl markers follow the line count
		/// either way.
		/// </summary>
		private IEnumerator ShowGameLines(bool showLines)
		{
			yield return new WaitForEndOfFrame();
			int count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                lines [i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count);

            }
		}

		public override void WinSymbolsMessage (List<WMWinInfo> infoList) {


			// Logs the count of the previous list before it is replaced.
			LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
			this.infoList = infoList;
			// ApplyWinInfo scans this list for the scatter case.
			symbols = GameState.CurrentGame.ReelSymbols;
			HideAllFrames (false);
		}

		private void PlayWinAnimation(WMWinInfo info)
		{
			// Walks at most the first four winning positions from the back, limited by
			// |winLinesCount|; a count of 3 plays symbols[2], [1] and [0]. Free-game clips are
			// used while free spins remain and on the last one.
			for (var i = 3; i >= 0; i--)
			{
				if (i < Mathf.Abs(info.winLinesCount))
				{
					var position = info.symbols[i];
					var symbol = GameState.CurrentGame.ReelSymbols[position];
					if (freespin > 0 || last)
					{
						winningOverlay[position].PlayFreeGameClip(symbol);
					} else
					{
						winningOverlay[position].PlayWinClip(symbol);
					}

					winningOverlay[position].Show();
				}
			}

			if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
			{
				for (var i = 0; i < GameState.CurrentGame.ReelSymbols.Count; i++)
				{
					if (GameState.CurrentGame.ReelSymbols[i] == SCATTER)
					{
						winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols [i]);
					}
				}
			}
		}

		public override void WinMessage(WMWinInfo info)
		{
            
			PlayWinAnimation(info);
            if (info.line != 0)
            {
                // The sound depends on match length: 2 plays multiplier:3, 3 plays :4, 4 plays :5,
                // and 5 or more plays :20. Shorter matches play nothing.
                if (Mathf.Abs(info.winLinesCount) >= 2 && Mathf.Abs(info.winLinesCount) < 3)
                {
                    SoundManager.Instance.PlayOneShot("multiplier:3");
                }
                else if (Mathf.Abs(info.winLinesCount) >= 3 && Mathf.Abs(info.winLinesCount) < 4)
                {
                    SoundManager.Instance.PlayOneShot("multiplier:4");
                }
                else if (Mathf.Abs(info.winLinesCount) >= 4 && Mathf.Abs(info.winLinesCount) < 5)
                {
                    SoundManager.Instance.PlayOneShot("multiplier:5");
                }
                else if (Mathf.Abs(info.winLinesCount) >= 5)
                {
                    SoundManager.Instance.PlayOneShot("multiplier:20");
                }
            }

			// Each win is queued and shown at once. currentInfoIndex advances to point at it, and
			// totalScore grows for the info bar.
			timerActive = true;
			winLinesInfo.Add (info);
			currentInfoIndex++;
			double newMoney = info.amount;
			totalScore += newMoney;

			infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(newMoney));

            CommonHelper.SlotMenuInfoBar.Win = totalScore;
			ApplyWinInfo(info);
			transparentBack.SetActive(true);

        }

		/// <summary>
		/// Once wins are queued, the next one is shown every timer seconds, wrapping so that three
		/// wins go 0, 1, 2, 0. When reel symbols are empty, only the clock is reset.
		/// </summary>
		void Update () {
			var winLinesCount = winLinesInfo.Count;
			if (winLinesCount > 0) {

				time += Time.deltaTime;
				if (time >= timer) {
					time = 0;
                    if (GameState.CurrentGame.ReelSymbols.Count == 0)
                        return;
                    currentInfoIndex++;
					currentInfoIndex = currentInfoIndex % winLinesCount;
					ApplyWinInfo (winLinesInfo[currentInfoIndex]);
				}
			}
		}

		private void CalcFreeSpinCount()
		{
            int scatterCount = GameState.CurrentGame.ReelSymbols.Count(i => i == SCATTER);
			// Three or more scatters add 12 spins.
			int awardedSpins = scatterCount >= 3 ? 12 : 0;
			// first marks a fresh award made when no spins were left. If that award comes on the
			// final free spin, both flags are cleared, so neither the intro nor the end sequence
			// plays and the new spins simply continue.
			first = freespin == 0 && awardedSpins > 0;
			freespin += awardedSpins;
			freespinFullCount += awardedSpins;
			if (last && first)
			{
				last = false;
				first = false;
			}
		}

		/// <summary>
		/// Waits for the multiplier reel's Special sequence to finish before starting the free-game
		/// music.
		/// </summary>
		private IEnumerator FirstFreeSpinAnimation()
		{
			SoundManager.Instance.Play("freegame:start");
			SetWildIcon();
			yield return StartCoroutine(lastReel.Special());
			SoundManager.Instance.Play("freegame:music");

		}

		/// <summary>
		/// Shows the accumulated total for three seconds, then zeros the total and the full count.
		/// </summary>
		private IEnumerator AnimateEndFreeGame()
		{
			SoundManager.Instance.Stop("freegame:music");
			SoundManager.Instance.Play("freegame:end");
			ResetSlotIcons();
			Reset();
			bigWinObject.SetActive(true);
			bigWin.text = StringUtil.FormatMoney(totalScore);
			yield return new WaitForSeconds(3);
			bigWin.text = string.Empty;
			bigWinObject.SetActive(false);
			freespinFullCount = 0;
			totalScore = 0;
        }

		/// <summary>
		/// Clears all free-spin state at once, without the end animation.
		/// </summary>
		public override void CloseFreeSpinMessage()
		{
			ResetSlotIcons();
			Reset();
			freespin = 0;
			oldFreespin = 0;
			freespinFullCount = 0;
			first = false;
			last = false;
			totalScore = 0;
		}

		/// <summary>
		/// At most one of the intro and the end sequence runs per spin; the intro needs first
		/// without last.
		/// </summary>
		private IEnumerator FreeSpin()
		{
			if (first && !last)
			{
				yield return StartCoroutine(FirstFreeSpinAnimation());
			}
			else if (last)
			{
				last = false;
				yield return StartCoroutine(AnimateEndFreeGame());
			}
            yield return new WaitForEndOfFrame();
        }

		private void OnEnable()
		{
			Reset();
			infobox.text = Localization.Get (goodLuckText);
			StartCoroutine(PostEnable());
			SoundManager.Instance.Stop("risk:wait");
		}

		/// <summary>
		/// Waits two frame ends before reading the line count. Only the markers are shown here;
		/// Reset has already hidden the line sprites.
		/// </summary>
		private IEnumerator PostEnable()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			int linesCount = GameState.CurrentGame.Lines;
			for (int i = 0; i < lines.Length; i++)
			{
				linesPl[i].SetActive(i < linesCount);
			}
		}

        /// <summary>
        /// Hides frames and the line score, stops the win cycle by emptying the queue, and sets
        /// currentInfoIndex back to -1.
        /// </summary>
        private void Reset()
        {
			LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            lineScoreObject.gameObject.SetActive(false);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo> ();
            HideAllFrames(true);
			transparentBack.SetActive(false);
		}

		public override void SpinStartMessage()
		{
			// Reaching zero marks this as the last free spin. The text gets used and total counts;
			// a full count of 12 with 11 left passes 1 and 12.
			oldFreespin = freespin;
			Reset();
            if (freespin > 0)
            {
                freespin--;
                if (freespin == 0)
                {
                    last = true;
                }
                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);
            }
            else
            {
                infobox.text = Localization.Get(goodLuckText);
            }
        }

        /// <summary>
        /// Free spins are counted before PostSpin, so it sees this spin's award.
        /// </summary>
        public override void ShowWinLinesCompletedMessage () 
		{
			CalcFreeSpinCount();
            StartCoroutine (PostSpin());
        }

        public override void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }


		/// <summary>
		/// Holds the win display for a second when anything was won. In free games it clears
		/// frames, the queue and lines, and refreshes the info bar a frame later. It then waits for
		/// FreeSpin. Otherwise it zeros totalScore and asks for a bet if no lines won.
		/// </summary>
		private IEnumerator PostSpin()
		{
			GameState.CurrentGame.IsDone = false;
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1f);
            }
            if (totalScore > 0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore));
            }

			if (freespin > 0 || last)
			{
				HideAllFrames(true);
				winLinesInfo.Clear();
				CommonHelper.SlotController.SlotLinesManager.ResetState();
				StartCoroutine(OverrideInfoBar());
				yield return StartCoroutine(FreeSpin());
			}
			else
			{
				totalScore = 0;
				if (GameState.CurrentGame.WinLines.Count == 0)
				{
					infobox.text = Localization.Get(placeYourBetText);
				}
			}

			GameState.CurrentGame.IsDone = true;
		}

		private IEnumerator OverrideInfoBar()
		{
			yield return new WaitForEndOfFrame();
			CommonHelper.SlotMenuInfoBar.Win = totalScore;
		}

		void ApplyWinInfo (WMWinInfo info) {
			time = 0f;
            HideAllFrames(false);
            if (info.line > 0)
			{
                Sprite sprite = frames [info.line - 1];
				int[] positions = info.symbols;
                currentLine = lines [info.line - 1];
				currentLine.enabled = true;
				if (!lineScoreObject.gameObject.activeSelf)
				{
					lineScoreObject.gameObject.SetActive(true);
				}

				lineScoreObject.Set(sprite, StringUtil.FormatMoney(info.amount), winningOverlay[positions[0]].transform);

                int multiplierPosition = info.symbols[4];
                int multiplierSymbol = GameState.CurrentGame.ReelSymbols[multiplierPosition];
                Sprite multiplierSprite = null;
                if (multiplierSymbol != 1)
                {
                    winningOverlay[multiplierPosition].PlayBottleClip(multiplierSymbol);
                    multiplierSprite = lastReel.GetIcon(multiplierSymbol);
                    winningOverlay[multiplierPosition].ShowFrame(sprite);
                }
				
				for (int j = 0; j < REELS_NUM; j++)
				{
					if (j < Mathf.Abs(info.winLinesCount))
					{
						winningOverlay[positions[j]].ShowFrame(sprite);
						if (multiplierSprite != null)
						{
							winningOverlay[positions[j]].ShowMultiplier(multiplierSprite);
						}
					}				
				}
			}
			else
			{
				// Scatter win: the line score is hidden, and every scatter in the saved symbols
				// gets frames[1].
				lineScoreObject.gameObject.SetActive(false);
                Sprite spr = frames[1];
                for (int i = 0; i < symbols.Count; i++)
				{

                    if (symbols[i] == SCATTER)
					{
						winningOverlay[i].ShowFrame(spr);
					}
				}
			}
		}

		/// <summary>
		/// With full set, the line score is also hidden and each overlay is fully hidden. Otherwise
		/// only frames and multipliers are cleared, so running clips keep playing.
		/// </summary>
		void HideAllFrames(bool full = false){
            currentLine = null;
            if (full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }

            foreach (SpriteRenderer line in lines) {
                line.enabled = false;
            }
            foreach (var overlay in winningOverlay)
            {
                if(full)
                    overlay.Hide();
                else
                    overlay.HideFrame();
            }
		}
	}
}
