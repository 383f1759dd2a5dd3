/*
 * On wake, hides every configured bonus game. Each time this object is enabled, it reads the
 * keyword of the first queued super game from the current game state. It then shows only the bonus
 * game whose keyName equals that keyword, hides the rest, and calls Init on the match. Null
 * entries in the array are skipped.
 */
using UnityEngine;

namespace DalveRa
{
	public class MainBonusController : MonoBehaviour
	{
		[SerializeField]
		private BonusGameBase[] superGames;

		private void Awake()
		{
			for (int i = 0; i < superGames.Length; i++)
			{
				if (superGames[i] != null)
				{
					superGames[i].gameObject.SetActive(false);
				}
			}
		}

		private void OnEnable()
		{
			bool hasSuperGame = GameState.CurrentGame.CurrentSuperGames.Count > 0;
			string keyword = (!hasSuperGame) ? string.Empty : GameState.CurrentGame.CurrentSuperGames[0].Keyword;
			// Nothing starts when no super game is queued or the keyword is null; the string.Empty
			// fallback only fills the variable in the no-game case.
			if (keyword == null || !hasSuperGame)
			{
				return;
			}
			StartGame(keyword);
		}

		private void StartGame(string name)
		{
			LogUtil.D("StartGame - " + name);
			int matchIndex = -1;
			for (int i = 0; i < superGames.Length; i++)
			{
				bool matches = superGames[i] != null && superGames[i].keyName == name;
				if (superGames[i] != null)
				{
					superGames[i].gameObject.SetActive(matches);
				}
				// If several entries share the keyword, all of them are shown, but only the last
				// one gets Init.
				if (matches)
				{
					matchIndex = i;
				}
			}
			if (matchIndex != -1)
			{
				superGames[matchIndex].Init();
			}
		}
	}
}
