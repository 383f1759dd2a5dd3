/*
 * Drives the reel-area visuals and sounds of a five-reel, three-row slot, where cell positions run
 * reel by reel, so cell = reel * 3 + row (0 to 14). When the fifth reel stops, ReelsDecor runs
 * ComputeStep as one coroutine chain: during free spins it places, moves, loses and unloads boats,
 * then it shows line wins and compass wins, updates the free-spin counters and writes the info
 * box. Each win shown is also queued, and Update cycles through the queue once per second.
 * WinningIcon is the per-cell overlay that ReelsDecor indexes by cell position. freespin, last,
 * first, totalScore and boatPoints persist across spins, and SpinStartMessage must run before each
 * spin's StopReelMessage calls. RiskSoundControler only plays sounds for the double-up screen.
 */
namespace Sharky
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using DalveRa;

	using UnityEngine;

	public class ReelsDecor : BaseSlotBehaviour
	{
		[SerializeField]
		private GameObject[] linesPl;

		[SerializeField]
		private GameObject freespinCenterInfoBack;

		[SerializeField]
		private GameObject freespinCenterStartInfo;

		private SpriteRenderer currentLine;

		[SerializeField]
		private SpriteRenderer[] lines;

		[SerializeField]
		private Sprite[] frames;

		[SerializeField]
		private WinningIcon[] winningOverlay;

		[SerializeField]
		private LineScore lineScoreObject;

		private const int reelsNum = 5;

		private const int rowsNum = 3;

		private List<WMWinInfo> infoList;

		/// <summary>
		/// Index into winLinesInfo of the entry now on screen. It is -1 when nothing is shown, and
		/// WinMessageLocal increments it so that it points at the entry just added.
		/// </summary>
		private int currentInfoIndex = -1;

		private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();

		[SerializeField]
		private GameObject transparentBack;

		private bool timerActive;

		private float time;

		/// <summary>
		/// Seconds each queued win stays on screen before Update moves on to the next one.
		/// </summary>
		private float timer = 1f;

		private CurrentSlotInfo slotInfo;

		[SerializeField]
		private UILabel infobox;

		[SerializeField]
		private UILabel bigWin;

		private int freespin;

		private int oldFreespin;

		/// <summary>
		/// Total free spins awarded in the current run, including retriggers. SpinStartMessage
		/// shows the "n of total" counter as freespinFullCount - freespin.
		/// </summary>
		private int freespinFullCount;

		/// <summary>
		/// Set by CalcFreeSpinCount on the spin that opens a free-spin run, so ComputeStep plays
		/// the intro.
		/// </summary>
		private bool first;

		/// <summary>
		/// Set when SpinStartMessage uses up the last free spin. That spin still counts as a free
		/// spin, and ComputeStep clears the flag before playing the end animation.
		/// </summary>
		private bool last;

		private double totalScore;

		/// <summary>
		/// True for every free spin, including the final one, where freespin has already reached 0
		/// but last is set.
		/// </summary>
		private bool freespinIsActive
		{
			get
			{
				return this.freespin > 0 || last;
			}
		}

		private List<int> symbols
		{
			get
			{
				return GameState.CurrentGame.ReelSymbols;
			}
		}

		/// <summary>
		/// Cell positions holding a boat, in the order the boats appeared. A boat moves one reel to
		/// the right (+3) on each free spin.
		/// </summary>
		private List<int> boatPoints = new List<int>();

		[SerializeField]
		private string goodLuckText;

		[SerializeField]
		private string creditsWonText;

		[SerializeField]
		private string placeYourBetText;

		[SerializeField]
		private string freespinOfText;

		/// <summary>
		/// Resets every piece of free-spin and win state, and stops all coroutines and Invokes, so
		/// a game closed mid-sequence starts clean. It finishes by marking the game done.
		/// </summary>
		public override void CloseFreeSpinMessage()
		{
			infobox.text = Localization.Get(goodLuckText, true);
			freespin = 0;
			first = false;
			last = false;
			CommonHelper.SlotMenuInfoBar.Win = 0.0;
			StopAllCoroutines();
			CancelInvoke();
			HideAllFrames(true);
			infoList = null;
			currentInfoIndex = -1;
			winLinesInfo = new List<WMWinInfo>();
			timerActive = false;
			time = 0f;
			totalScore = 0;
			transparentBack.SetActive(false);
			freespinCenterInfoBack.SetActive(false);
			freespinCenterStartInfo.SetActive(false);
			bigWin.text = string.Empty;
			freespinFullCount = 0;
			foreach (var overlay in winningOverlay)
			{
				overlay.HideChestScore();
				overlay.HideBoat();
				overlay.ClearSwim();
			}
			boatPoints.Clear();
			GameState.CurrentGame.IsDone = true;
		}

		private void Start()
		{
			var slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
			slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
			freespinCenterInfoBack.SetActive(false);
			HideAllFrames(true);
			freespinCenterStartInfo.SetActive(false);
		}

		private const int CHEST = 7;

		private const int SHIP = 10;

		private const int ISLAND = 11;

		private const int COMPASS = 12;

		private List<double> fgScores = new List<double>();

		/// <summary>
		/// Called once per reel as it stops, with key as the 0-based reel index. Outside free spins
		/// it plays an island sound if the reel shows an island, otherwise a ship sound if it shows
		/// a ship, otherwise the plain stop sound. Reel 4, the fifth and last, starts the result
		/// sequence.
		/// </summary>
		public override void StopReelMessage(int key)
		{
			if (freespin <= 0 && !last)
			{
				// Reel key occupies cells 3*key to 3*key+2. For example, key 2 covers cells 6, 7
				// and 8.
				bool islands = GameState.CurrentGame.ReelSymbols.GetRange(rowsNum * key, rowsNum).Any(x => x == ISLAND);
				bool ships = GameState.CurrentGame.ReelSymbols.GetRange(rowsNum * key, rowsNum).Any(x => x == SHIP);
				SoundManager.Instance.Play(islands ? "island" : ships ? "ship" : "reel:stop");
				if (key == 4)
				{
					SoundManager.Instance.Stop("reel:spin");
				}
			}
			else
			{
				if (key == 4)
				{
					SoundManager.Instance.Stop("freespin:reel");
				}
			}

			if (key == 4)
			{
				GameState.CurrentGame.IsDone = false;
				StartCoroutine(ComputeStep());
				CommonHelper.SlotController.SlotLinesManager.ResetState();
			}
		}

		/// <summary>
		/// Starts every boat's rowing clip, waits 1.2 s, then redraws each boat one reel to the
		/// right. A boat at cell 13 would land on 16, which is past cell 14, so it is dropped from
		/// the list.
		/// </summary>
		private IEnumerator MoveBoats()
		{
			var newBoatPoints = new List<int>();
			if (boatPoints.Count > 0)
			{
				SoundManager.Instance.Play("freespin:moveboat");
			}

			foreach (var boat in boatPoints)
			{
				winningOverlay[boat].PlayMoveBoat();
				newBoatPoints.Add(boat + 3);
			}

			newBoatPoints.RemoveAll(x => x > 14);

			yield return new WaitForSeconds(1.2f);
			foreach (var boat in boatPoints)
			{
				winningOverlay[boat].HideBoat();
			}
			boatPoints = newBoatPoints;
			foreach (var boat in boatPoints)
			{
				winningOverlay[boat].ShowBoat();
			}

			SoundManager.Instance.Stop("freespin:moveboat");
		}

		/// <summary>
		/// IndexOf finds only the first ship, so at most one boat is added per spin. The ship's
		/// island, if one is present, plays its own clip at the same time.
		/// </summary>
		private IEnumerator CheckNewBoat()
		{
			int newBoat = symbols.IndexOf(SHIP);
			if (newBoat >= 0)
			{
				var island = symbols.IndexOf(ISLAND);
				if (island >= 0)
				{
					winningOverlay[island].ShowIsland();
				}

				SoundManager.Instance.Play("freespin:boat");
				winningOverlay[newBoat].PlayShowBoat();
				yield return new WaitForSeconds(1.9f);
				winningOverlay[newBoat].ShowBoat();
				boatPoints.Add(newBoat);
			}
			yield break;
		}

		/// <summary>
		/// Each boat standing on a cell that shows symbol 13 plays the shark clip and is removed.
		/// The extra one-second wait only happens when at least one boat is lost.
		/// </summary>
		private IEnumerator CheckLoseBoat()
		{
			bool lose = false;
			for (int i = 0; i < symbols.Count; i++)
			{
				if (symbols[i] == 13 && boatPoints.Contains(i))
				{
					lose = true;
					winningOverlay[i].PlaySharky();
					winningOverlay[i].HideBoat();
					boatPoints.Remove(i);
				}
			}
			if (lose)
			{
				SoundManager.Instance.Play("freespin:sharky");
				yield return new WaitForSeconds(1f);
			}
			yield return new WaitForEndOfFrame();
		}

		private IEnumerator PlayLines()
		{
			var wmWinInfoList = new List<WMWinInfo>();
			var wlines = GameState.CurrentGame.WinLines;
			for (int i = 0; i < wlines.Count; i++)
			{
				int lineNumber = wlines[i];
				if (lineNumber == 0)//Scatter
				{
					continue;
				}
				double winValue = GameState.CurrentGame.LinesScore[lineNumber];

				var reelsManager = CommonHelper.SlotController.SlotReelsManager;
				var currentSlotInfo = reelsManager.GetSlotInfo();
				var reelsSize = reelsManager.GetReelsSize();
				var winningIcons = new List<int>();
				// linesIndex holds a bitmask for each line, where bit n set means cell n lies on
				// that line. Cells are gathered in ascending order, that is, from the leftmost
				// reel to the rightmost.
				int lineMask = currentSlotInfo.linesIndex[lineNumber - 1];
				for (int pos = 0; pos < reelsSize.x * reelsSize.y; pos++)
				{
					if ((lineMask & 1 << pos) != 0)
					{
						winningIcons.Add(pos);
					}
				}

				var wlength = GameState.CurrentGame.WinLinesLength[i];

				// A negative length means the win counts from the right. Reversing the cells makes
				// the first Abs(length) entries the paying ones for PlayWinAnimation and
				// ApplyWinInfo.
				if (wlength < 0)
				{
					winningIcons.Reverse();
				}

				wmWinInfoList.Add(new WMWinInfo()
				{
					line = lineNumber,
					amount = winValue,
					symbols = winningIcons.ToArray(),
					winLinesCount = wlength
				});
			}
			yield return new WaitForSeconds(0.5f);

			WinSymbolsMessage(wmWinInfoList);

			for (int i = 0; i < wmWinInfoList.Count; i++)
			{
				WinMessageLocal(wmWinInfoList[i]);
				yield return new WaitForSeconds(1f);
			}
		}

		/// <summary>
		/// Pays the free-game scores in order, consuming a copy of FgScores one by one. For each
		/// boat it first pays the chest under the boat, if there is one, then checks the eight
		/// neighbouring cells. It stops as soon as the scores run out.
		/// </summary>
		private IEnumerator SwimToChest()
		{
			if (GameState.FreeGame.FgScores.Count > 0)
			{
				fgScores = new List<double>(GameState.FreeGame.FgScores);
				for (int i = 0; i < boatPoints.Count; i++)
				{
					int boat = boatPoints[i];
					if (fgScores.Count == 0)
					{
						break;
					}

					if (symbols[boat] == CHEST)
					{
						yield return new WaitForSeconds(1f);
						winningOverlay[boat].PlayChest();
						double score = fgScores[0];
						winningOverlay[boat].ShowChestScore(score);
						infobox.text = string.Format(Localization.Get(creditsWonText, true), StringUtil.FormatMoney(score));
						totalScore += score;
						fgScores.RemoveAt(0);
						yield return new WaitForSeconds(1f);
						winningOverlay[boat].HideChestScore();
					}
					yield return StartCoroutine(SwimTo(boat, -1, -1));
					yield return StartCoroutine(SwimTo(boat, -1, 0));
					yield return StartCoroutine(SwimTo(boat, -1, 1));
					yield return StartCoroutine(SwimTo(boat, 0, -1));
					yield return StartCoroutine(SwimTo(boat, 0, 1));
					yield return StartCoroutine(SwimTo(boat, 1, -1));
					yield return StartCoroutine(SwimTo(boat, 1, 0));
					yield return StartCoroutine(SwimTo(boat, 1, 1));
				}
			}
		}

		/// <summary>
		/// up is -1, 0 or 1 (positive moves toward row 0) and right is the reel offset, so target =
		/// boat - up + 3*right. For example, a boat at 4 with up=1 and right=1 gives 6. The modulo
		/// checks reject moves that would wrap into another reel. Going up from row 0 would land on
		/// row 2 of the previous column, and going down from row 2 would land on row 0 of the next.
		/// When the target is a chest, the rower swims there, collects the next score and swims
		/// back.
		/// </summary>
		private IEnumerator SwimTo(int boat, int up, int right)
		{
			if (fgScores.Count == 0)
			{
				yield break;
			}

			int target = boat - up + right * 3;
			if (target < 0 || target > 14)
			{
				yield break;
			}

			if (up == 1 && target % 3 == 2)
			{
				yield break;
			}

			if (up == -1 && target % 3 == 0)
			{
				yield break;
			}

			if (symbols[target] == CHEST)
			{
				winningOverlay[boat].SetBoatEmpty();
				winningOverlay[boat].PlaySwim(up, right);
				yield return new WaitForSeconds(2f);
				winningOverlay[boat].ClearSwim();
				winningOverlay[target].PlayChest();
				double score = fgScores[0];
				winningOverlay[target].ShowChestScore(score);
				infobox.text = string.Format(Localization.Get(creditsWonText, true), StringUtil.FormatMoney(score));
				totalScore += score;
				fgScores.RemoveAt(0);
				yield return new WaitForSeconds(1f);
				winningOverlay[target].HideChestScore();
				winningOverlay[target].PlaySwim(-up, -right);
				yield return new WaitForSeconds(2f);
				winningOverlay[target].ClearSwim();
				winningOverlay[boat].ShowBoat();
			}
			else
			{
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}

		/// <summary>
		/// ScatterScore covers both compass and ship-plus-island wins. When both of those symbols
		/// are present, a bonus of 5 * bet * lines is added silently to the total and taken off the
		/// compass amount. For example, with bet 2 and 10 lines the bonus is 100. The compass win
		/// is then shown as a line-0 entry.
		/// </summary>
		private IEnumerator PlayCompas()
		{
			double compasScore = GameState.FreeGame.ScatterScore;
			if (compasScore > 0)
			{
				bool island = symbols.Any(x => x == ISLAND);
				bool ship = symbols.Any(x => x == SHIP);
				if (island && ship)
				{
					var bonus = 5 * GameState.CurrentGame.Bet * GameState.CurrentGame.Lines;
					totalScore += bonus;
					compasScore -= bonus;
				}

				int compassCount = symbols.Count(x => x == COMPASS);
				if (compassCount > 0)
				{
					SoundManager.Instance.Play("compass:win");
					WinMessageLocal(new WMWinInfo()
					{
						amount = compasScore,
						winLinesCount = compassCount
					});

					yield return new WaitForSeconds(1f);
				}
			}
		}

		/// <summary>
		/// Runs the whole result sequence once all reels have stopped. Its steps wait on each
		/// other, so boats settle before chests pay and line wins show before the counters change.
		/// IsDone stays false until the very end.
		/// </summary>
		private IEnumerator ComputeStep()
		{
			yield return new WaitForSeconds(0.4f);
			GameState.CurrentGame.IsDone = false;

			if (freespinIsActive)
			{
				yield return StartCoroutine(CheckNewBoat());
				yield return StartCoroutine(CheckLoseBoat());
				yield return StartCoroutine(SwimToChest());
			}

			yield return StartCoroutine(PlayLines());
			yield return StartCoroutine(PlayCompas());

			if (totalScore > 0)
			{
				infobox.text = string.Format(Localization.Get(creditsWonText, true), StringUtil.FormatMoney(totalScore));
			}
			CalcFreeSpinCount();

			// On the opening spin the boat check is started without waiting for it, so the boat
			// appears while the intro plays.
			if (first)
			{
				StartCoroutine(CheckNewBoat());
				yield return StartCoroutine(FirstFreeSpinAnimation());
			}
			else
			{
				bool currentLast = last;
				if (currentLast)
				{
					last = false;
				}

				if (currentLast)
				{
					yield return StartCoroutine(AnimateEndFreeGame());
				}
			}

			// While free spins continue, the line highlights are dropped. The info bar is
			// rewritten a frame later with the running total. Otherwise the total is reset for the
			// next paid spin.
			if (freespin > 0 || last)
			{
				HideAllFrames(true);
				winLinesInfo.Clear();
				StartCoroutine(OverrideInfoBar());
			}
			else
			{
				totalScore = 0;
				if (GameState.CurrentGame.WinLines.Count == 0 && GameState.FreeGame.ScatterScore == 0d)
				{
					infobox.text = Localization.Get(placeYourBetText, true);
				}
			}
			GameState.CurrentGame.IsDone = true;
		}

		/// <summary>
		/// Clears the highlights of the previous spin. During free spins the info box keeps the
		/// free-spin counter set by SpinStartMessage.
		/// </summary>
		public override void SpinMessage()
		{
			Reset();
			if (freespin <= 0 && !last)
			{
				infobox.text = Localization.Get(goodLuckText, true);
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
		/// Waits a frame before reading the line count, and the delay is kept whatever sets the
		/// count. Line sprites light up only when showLines is true, while the line markers always
		/// follow the count. linesPl must be at least as long as lines.
		/// </summary>
		private IEnumerator ShowGameLines(bool showLines)
		{
			yield return new WaitForEndOfFrame();
			int count = GameState.CurrentGame.Lines;
			for (int i = 0; i < lines.Length; ++i)
			{
				lines[i].enabled = i < count && showLines;

				linesPl[i].SetActive(i < count);
			}
		}

		public override void WinSymbolsMessage(List<WMWinInfo> infoList)
		{
			LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
			this.infoList = infoList;
			HideAllFrames(full: false);
		}

		private void PlayWinAnimation(WMWinInfo info)
		{
			if (info.line == 0 && GameState.FreeGame.ScatterScore > 0)
			{
				for (int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; ++i)
				{
					if (GameState.CurrentGame.ReelSymbols[i] == COMPASS)
					{
						winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols[i]);
						winningOverlay[i].Show();
					}
				}
			}
			else
			{
				for (int i = 0; i < reelsNum; ++i)
				{
					if (i < Mathf.Abs(info.winLinesCount))
					{
						int pos = info.symbols[i];
						int symbol = GameState.CurrentGame.ReelSymbols[pos];

						if (boatPoints.Contains(pos))
						{
							winningOverlay[pos].PlayRower();
						}
						else
						{
							winningOverlay[pos].PlayWinClip(symbol);
						}

						winningOverlay[pos].Show();
					}
				}
			}
		}

		/// <summary>
		/// Shows a win at once and appends it to the queue that Update cycles through. Only
		/// positive amounts add to totalScore and change the displayed win.
		/// </summary>
		public void WinMessageLocal(WMWinInfo info)
		{
			PlayWinAnimation(info);
			timerActive = true;
			winLinesInfo.Add(info);
			if (info.line != 0)
			{
				string sound = Mathf.Abs(info.winLinesCount).ToString();
				sound = "win:" + sound;
				SoundManager.Instance.Play(sound);
			}
			currentInfoIndex++;

			double winValue = info.amount;
			if (winValue > 0)
			{
				totalScore += winValue;
				infobox.text = string.Format(Localization.Get(creditsWonText, true), StringUtil.FormatMoney(winValue));
				CommonHelper.SlotMenuInfoBar.Win = totalScore;
			}

			ApplyWinInfo(info);
			transparentBack.SetActive(true);
		}

		/// <summary>
		/// Once a second it moves to the next queued win, wrapping around. For example, with three
		/// entries the index runs 0, 1, 2, 0, and so on.
		/// </summary>
		private void Update()
		{
			var count = winLinesInfo.Count;
			if (count > 0 && timerActive)
			{
				time += Time.deltaTime;
				if (time >= timer)
				{
					time = 0;
					currentInfoIndex++;
					currentInfoIndex = currentInfoIndex % count;
					ApplyWinInfo(winLinesInfo[currentInfoIndex]);
				}
			}
		}

		/// <summary>
		/// Exactly two ships or islands in total grant 10 spins. If this happens on the final free
		/// spin, first and last are both cleared, so the run goes on with neither the intro nor the
		/// end animation. For example, freespin 0 with last set, plus a ship and an island, gives
		/// freespin 10 and both flags false.
		/// </summary>
		private void CalcFreeSpinCount()
		{
			int shipAndIslandCount = symbols.Count(i => i == SHIP || i == ISLAND);
			int newFreespin = shipAndIslandCount == 2 ? 10 : 0;

			first = freespin == 0 && newFreespin > 0;

			freespin += newFreespin;
			freespinFullCount += newFreespin;

			if (last && first)
			{
				last = first = false;
			}
		}

		/// <summary>
		/// The zero-amount, line-0 entry makes ApplyWinInfo frame the ship and island cells. After
		/// two seconds the queue cycling stops and the centre start panel shows for 2.5 s.
		/// </summary>
		private IEnumerator FirstFreeSpinAnimation()
		{
			SoundManager.Instance.Play("freespin:open");
			WinMessageLocal(new WMWinInfo()
			{
				amount =  0,
				winLinesCount = 0
			});
			yield return new WaitForSeconds(2f);
			timerActive = false;
			lineScoreObject.gameObject.SetActive(false);
			freespinCenterStartInfo.SetActive(true);
			yield return new WaitForSeconds(2.5f);
			freespinCenterStartInfo.SetActive(false);
			freespinCenterInfoBack.SetActive(false);
			yield return new WaitForSeconds(0.8f);
		}

		/// <summary>
		/// Removes all boats, refills the reels from the slot's icon set, and shows the accumulated
		/// free-game total in the centre panel for three seconds before clearing it.
		/// </summary>
		private IEnumerator AnimateEndFreeGame()
		{
			foreach (var i in boatPoints)
			{
				winningOverlay[i].HideBoat();
			}
			boatPoints.Clear();
			CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
			CommonHelper.SlotController.SlotReelsManager.RedrawReels();
			Reset();
			freespinCenterInfoBack.SetActive(true);
			bigWin.text = StringUtil.FormatMoney(totalScore);
			CommonHelper.SlotMenuInfoBar.Win = totalScore;
			yield return new WaitForSeconds(3f);
			bigWin.text = string.Empty;
			freespinCenterInfoBack.SetActive(false);
			freespinFullCount = 0;
			totalScore = 0;
		}


		private void OnEnable()
		{
			Reset();
			infobox.text = Localization.Get(goodLuckText, true);
			StartCoroutine(PostEnable());
			SoundManager.Instance.Stop("risk:wait");
		}

		/// <summary>
		/// Waits two frames before sizing the line markers to the current line count.
		/// </summary>
		private IEnumerator PostEnable()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			int linesCount = GameState.CurrentGame.Lines;
			for (int i = 0; i < lines.Length; ++i)
			{
				linesPl[i].gameObject.SetActive(i < linesCount);
			}
		}

		/// <summary>
		/// Clears the highlights and the win queue only. The free-spin counters and totalScore are
		/// left as they are.
		/// </summary>
		private void Reset()
		{
			LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
			lineScoreObject.gameObject.SetActive(false);
			timerActive = false;
			currentInfoIndex = -1;
			winLinesInfo = new List<WMWinInfo>();
			HideAllFrames(full: true);
			transparentBack.SetActive(false);
		}

		/// <summary>
		/// Restores the count saved at the last SpinStartMessage, undoing its decrement.
		/// </summary>
		public override void ReturnFreeSpinValueBeforeDisconnect()
		{
			freespin = oldFreespin;
		}

		/// <summary>
		/// Saves freespin before using up a spin. Reaching 0 here marks the spin as the last of the
		/// run.
		/// </summary>
		public override void SpinStartMessage()
		{
			oldFreespin = freespin;
			Reset();

			if (freespin > 0)
			{
				freespin--;
				if (freespin == 0)
				{
					last = true;
				}

				infobox.text = string.Format(Localization.Get(freespinOfText, true), freespinFullCount - freespin, freespinFullCount);
				StartCoroutine(MoveBoats());
				SoundManager.Instance.Play("freespin:reel");
			}
			else
			{
				SoundManager.Instance.Play("reel:spin");
				infobox.text = Localization.Get(goodLuckText, true);
			}
		}

		private IEnumerator OverrideInfoBar()
		{
			yield return new WaitForEndOfFrame();
			CommonHelper.SlotMenuInfoBar.Win = totalScore;
		}

		private void ApplyWinInfo(WMWinInfo info)
		{
			time = 0;
			HideAllFrames(false);

			if (info.line > 0)
			{
				Sprite frame = frames[info.line - 1];

				int[] combination = info.symbols;
				currentLine = lines[info.line - 1];
				currentLine.enabled = true;
				if (!lineScoreObject.gameObject.activeSelf)
				{
					lineScoreObject.gameObject.SetActive(true);
				}
				lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount), winningOverlay[combination[0]].transform);

				for (int i = 0; i < reelsNum; ++i)
				{
					if (i < Mathf.Abs(info.winLinesCount))
					{
						winningOverlay[combination[i]].ShowFrame(frame);
					}
				}
			}
			else
			{
				Sprite frame = frames[1];
				if (info.amount == 0)
				{
					lineScoreObject.gameObject.SetActive(false);
					for (int i = 0; i < symbols.Count; ++i)
					{
						if (symbols[i] == SHIP || symbols[i] == ISLAND)
						{
							winningOverlay[i].ShowFrame(frame);
						}
					}
				}
				else
				{
					if (!lineScoreObject.gameObject.activeSelf)
					{
						lineScoreObject.gameObject.SetActive(true);
					}

					bool isFirst = true;
					for (int i = 0; i < symbols.Count; ++i)
					{
						if (symbols[i] == COMPASS)
						{
							winningOverlay[i].ShowFrame(frame);
							if (isFirst)
							{
								isFirst = false;
								lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount), winningOverlay[i].transform);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// With full set, the overlays and the score label are hidden completely. Otherwise only
		/// the frames and line sprites are removed, so running win clips keep playing.
		/// </summary>
		private void HideAllFrames(bool full = false)
		{
			if (currentLine != null)
			{
				currentLine.enabled = false;
				currentLine = null;
			}

			if (full)
			{
				lineScoreObject.gameObject.SetActive(false);
			}

			foreach (var line in lines)
			{
				line.enabled = false;
			}

			foreach (var icon in winningOverlay)
			{
				if (full)
				{
					icon.Hide();
				}
				else
				{
					icon.HideFrame();
				}
			}
		}
	}

	/// <summary>
	/// Plays the double-up sounds.
	/// </summary>
	public class RiskSoundControler : BaseSlotBehaviour
	{
		private bool started;

		/// <summary>
		/// Unity calls OnEnable before Start on first activation, so this flag keeps the start
		/// sound from playing when the object first appears.
		/// </summary>
		private void Start()
		{
			started = true;
		}

		private void OnEnable()
		{
			if (started)
			{
				SoundManager.Instance.Play("risk:start");
			}
		}

		private IEnumerator PlayWaitSoundOnEnable()
		{
			yield return new WaitForEndOfFrame();
			SoundManager.Instance.Play("risk:wait");
		}

		public override void DoubleNextStepMessage()
		{
			SoundManager.Instance.Play("risk:wait");
		}

		public void PlayThrowSound()
		{
			SoundManager.Instance.Stop("risk:wait");
		}

		public override void DoubleWinMessage()
		{
			SoundManager.Instance.Play("risk:win");
		}
	}

	/// <summary>
	/// Overlay for one reel cell. Its sorting orders set the layering: 2 and 4 when idle, 5 and 6
	/// while a win clip plays, and 11 and 12 when framed.
	/// </summary>
	public class WinningIcon : MonoBehaviour
	{
		[SerializeField]
		private SpriteRenderer frameRenderer;

		[SerializeField]
		private SlotAnimationPlayer iconAnimationPlayer;

		[SerializeField]
		private SpriteRenderer blackBack;

		[SerializeField]
		private SpriteRenderer icon;

		[SerializeField]
		private Animator swim;

		[SerializeField]
		private Animator boat;

		[SerializeField]
		private UILabel chestScore;

		public void ShowChestScore(double score)
		{
			chestScore.text = StringUtil.FormatMoney(score);
			chestScore.enabled = true;
		}

		public void HideChestScore()
		{
			chestScore.enabled = false;
		}

		public void PlayMoveBoat()
		{
			boat.Play("boat_rowing");
		}

		public void PlaySharky()
		{
			iconAnimationPlayer.TryPlayClip("sharky");
		}

		public void PlayRower()
		{
			iconAnimationPlayer.TryPlayClip("rower");
		}

		/// <summary>
		/// Switches off the player's Animate flag before the chest clip, so later PlayWinClip calls
		/// on this cell skip the symbol clip while it stays off.
		/// </summary>
		public void PlayChest()
		{
			iconAnimationPlayer.Animate = false;
			SoundManager.Instance.Play("freespin:chest");
			iconAnimationPlayer.TryPlayClip("chest");
		}

		public void PlayShowBoat()
		{
			iconAnimationPlayer.TryPlayClip("boat");
		}

		public void ShowIsland()
		{
			iconAnimationPlayer.TryPlayClip("island");
		}

		public void ShowBoat()
		{
			boat.Play("boat_sitting");
		}

		public void HideBoat()
		{
			boat.Play("boat_hiden");
		}

		public void SetBoatEmpty()
		{
			boat.Play("boat_empty");
		}

		public void ClearSwim()
		{
			swim.Play("sw_clear");
		}

		public void PlaySwim(int up, int right)
		{
			StartCoroutine(Swim(up, right));
		}

		/// <summary>
		/// Builds the clip name from the direction signs. For example, up=1 and right=-1 gives
		/// "sw_up_left", and up=0 with right=1 gives "sw_right". The swim sound stops after 1.7 s.
		/// </summary>
		private IEnumerator Swim(int up, int right)
		{
			string dir = "sw";
			string dirRevert = "sw";
			if (up != 0)
			{
				if (up > 0)
				{
					dir += "_up";
					dirRevert += "_down";
				}
				else
				{
					dir += "_down";
					dirRevert += "_up";
				}
			}

			if (right != 0)
			{
				if (right > 0)
				{
					dir += "_right";
					dirRevert += "_left";
				}
				else
				{
					dir += "_left";
					dirRevert += "_right";
				}
			}

			SoundManager.Instance.Play("freespin:swim");
			swim.Play(dir);
			yield return new WaitForSeconds(1.7f);
			SoundManager.Instance.Stop("freespin:swim");
		}

		/// <summary>
		/// The symbol clip only starts when the player is not already animating. The raised order
		/// puts the cell above idle cells but below framed ones.
		/// </summary>
		public void PlayWinClip(int symbol)
		{
			gameObject.SetActive(true);
			if (!iconAnimationPlayer.Animate)
			{
				iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
			}

			blackBack.sortingOrder = 5;
			icon.sortingOrder = 6;
		}

		public void Show()
		{
			icon.enabled = true;
			blackBack.enabled = true;
		}

		public void ShowFrame(Sprite frame)
		{
			gameObject.SetActive(true);
			frameRenderer.sprite = frame;
			blackBack.sortingOrder = 11;
			icon.sortingOrder = 12;
		}

		/// <summary>
		/// Lowers the orders to at most 5 and 6, so a cell still playing its win clip stays above
		/// idle cells.
		/// </summary>
		public void HideFrame()
		{
			frameRenderer.sprite = null;
			blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
			icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
		}

		/// <summary>
		/// Returns the cell to its idle state and blanks the animation player's sprite.
		/// </summary>
		public void Hide()
		{
			HideFrame();
			blackBack.sortingOrder = 2;
			icon.sortingOrder = 4;
			iconAnimationPlayer.Animate = false;
			iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
		}
	}
}
