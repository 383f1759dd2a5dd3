/*
 * Sends a safe bonus-game request and turns the response into one event: error when the game state
 * reports an error, otherwise win with the bonus coefficient when the score is positive, else
 * fail.
 */
using System;

using UnityEngine;

namespace DalveRa
{
	public class SafeGame : MonoBehaviour
	{
		public event Action<double> EventWin = delegate { };
		public event Action EventFail = delegate { };
		public event Action EventError = delegate { };

		public void Select()
		{
			// The same handler is passed for both callbacks, so either outcome of the request ends
			// in the same state check.
			ServerHelper.SafeBonusGame(RequestHandler, RequestHandler, "safe");
		}

		private void RequestHandler()
		{
			if (GameState.CurrentGame.IsError)
			{
				EventError();
				return;
			}
			if (GameState.BonusGame.Score > 0)
			{
				EventWin(GameState.BonusGame.Coef);
			}
			else
			{
				EventFail();
			}
		}
	}
}
