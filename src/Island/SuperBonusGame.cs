/*
 * Coordinates a pick in the super bonus game: LineSelected forwards the pick to the parent
 * DoorGame, whose win, fail and error events come back here. Win and fail are republished as
 * EventLineSelected with the remembered line ID, while an error returns straight to the main game
 * through BonusGameSwitcher. Each enable raises EventReset and turns on every BoxCollider found
 * under this object.
 */
using UnityEngine;
using DalveRa;
using System;

namespace Island
{
    public class SuperBonusGame : MonoBehaviour
    {
        /// <summary>
        /// The events start with an empty delegate, so raising them needs no null check even when
        /// nobody has subscribed.
        /// </summary>
        public event Action EventReset = delegate { };
        public event Action<int, bool> EventLineSelected = delegate { };
        public event Action<BonusGameLine> EventMoveCharacterToSelectedLine = delegate { };

        private BoxCollider[] LinesColliders;
        private DoorGame DoorGame;
        private bool Waiting = false;
        /// <summary>
        /// Line ID of the pending pick, reported with the result because DoorGame's events do not
        /// carry it.
        /// </summary>
        private int SelectedLineID;

        private BonusGameSwitcher BonusGameSwitcher;

        public void MoveCharacterToSelectedLine(BonusGameLine line)
        {
            EventMoveCharacterToSelectedLine(line);
        }

        public void LineSelected(int id)
        {
            // Further picks are dropped until DoorGame answers. Waiting is cleared in OnWin, OnFail
            // and OnError.
            if (Waiting)
                return;

            Waiting = true;
            SelectedLineID = id;
            DoorGame.Select();
        }

        public void CompleteGame()
        {
            BonusGameSwitcher.BackToMainGame();
        }

        private void Awake()
        {
            BonusGameSwitcher = GetComponentInParent<BonusGameSwitcher>();
            // Collected once in Awake, so colliders added as children later are not switched by
            // SetLinesCollidersState.
            LinesColliders = gameObject.GetComponentsInChildren<BoxCollider>();
            DoorGame = GetComponentInParent<DoorGame>();
            DoorGame.EventWin += OnWin;
            DoorGame.EventFail += OnFail;
            DoorGame.EventError += OnError;
        }

        private void OnEnable()
        {
            EventReset();
            SetLinesCollidersState(true);
        }

        private void OnDestroy()
        {
            DoorGame.EventWin -= OnWin;
            DoorGame.EventFail -= OnFail;
            DoorGame.EventError -= OnError;
        }

        /// <summary>
        /// The score is not passed on; listeners only learn which line won.
        /// </summary>
        private void OnWin(double score)
        {
            Waiting = false;
            EventLineSelected(SelectedLineID, true);
        }

        private void OnFail()
        {
            Waiting = false;
            EventLineSelected(SelectedLineID, false);
        }

        private void OnError()
        {
            Waiting = false;
            BonusGameSwitcher.BackToMainGame();
        }

        public void SetLinesCollidersState(bool state)
        {
            if (LinesColliders != null && LinesColliders.Length > 0)
            {
                for (int i = 0; i <= LinesColliders.Length - 1; ++i)
                {
                    SetColliderState(LinesColliders[i], state);
                }
            }
        }

        private void SetColliderState(BoxCollider collider, bool state)
        {
            collider.enabled = state;
        }
    }
}
