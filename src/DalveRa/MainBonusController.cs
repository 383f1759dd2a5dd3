using UnityEngine;

namespace DalveRa
{
	/// <summary>
	/// Shows and initialises only the bonus game whose keyName matches the first current super
	/// game's keyword.
	/// </summary>
	public class MainBonusController : MonoBehaviour
	{
		[SerializeField]
		private BonusGameBase[] superGames;

		/// <summary>
		/// All games start hidden, so only the matched game ever becomes visible.
		/// </summary>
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
			bool flag = GameState.CurrentGame.CurrentSuperGames.Count > 0;
			string text = (!flag) ? string.Empty : GameState.CurrentGame.CurrentSuperGames[0].Keyword;
			// With no current super games nothing is started, and every game stays hidden.
			if (text == null || !flag)
			{
				return;
			}
			StartGame(text);
		}

		private void StartGame(string name)
		{
			LogUtil.D("StartGame - " + name);
			int num = -1;
			for (int i = 0; i < superGames.Length; i++)
			{
				// Null entries are skipped. If nothing matches, all games stay hidden and none is
				// initialised.
				bool flag = superGames[i] != null && superGames[i].keyName == name;
				if (superGames[i] != null)
				{
					superGames[i].gameObject.SetActive(flag);
				}
				if (flag)
				{
					num = i;
				}
			}
			if (num != -1)
			{
				superGames[num].Init();
			}
		}
	}
}
