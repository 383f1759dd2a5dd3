/*
 * Sends a door bonus-game request, passing RequestHandler as both callbacks. RequestHandler raises
 * one event based on the shared game state: EventError on error, EventWin with the coefficient
 * when the score is positive, and EventFail otherwise.
 */
using System;
using UnityEngine;

namespace DalveRa
{
    public class DoorGame : MonoBehaviour
    {
        public event Action<double> EventWin = score => { };
        public event Action EventFail = () => { };
        public event Action EventError = () => { };

        public void Select()
        {
            ServerHelper.DoorBonusGame(RequestHandler, RequestHandler, "door");
        }

        private void RequestHandler()
        {
            if (GameState.CurrentGame.IsError)
                EventError();
            else if (GameState.BonusGame.Score > 0)
                EventWin(GameState.BonusGame.Coef);
            else
                EventFail();
        }
    }
}
