/*
 * Base for bonus game components. Init disables the configured colliders, and BonusIsOver reads
 * the shared GameState.BonusGame. The two request helpers pass an action string to a
 * caller-supplied request function. On success they hand GameState.BonusGame to the callback.
 */
using UnityEngine;

namespace DalveRa
{
    public class BonusGameBase : MonoBehaviour, IBonusGame
    {
        [SerializeField]
        protected Collider[] colliders;

        [SerializeField]
        public string keyName = string.Empty;

        public virtual void Init()
        {
            SetEnableColliders(false);
        }

        /// <summary>
        /// The first stage ends only when score and lives are both zero and no door game is
        /// pending. The second stage ends as soon as the score is zero.
        /// </summary>
        protected virtual bool BonusIsOver(bool secondStage = false)
        {
            if (!secondStage)
            {
                return GameState.BonusGame.Score == 0 && GameState.BonusGame.Lives == 0 && !GameState.BonusGame.StartDoorGame;
            }
            return GameState.BonusGame.Score == 0;
        }

        /// <summary>
        /// The success lambda reads GameState.BonusGame when the response arrives, not when the
        /// request is made, so it sees whatever the request function stored there.
        /// </summary>
        protected void RequestSafeGameStep(RequestDelegate requestFunc, System.Action<BonusGameState> OnResponse, System.Action OnErrorResponse, string action = "safe")
        {
            requestFunc(() => { OnResponse(GameState.BonusGame); }, () => { OnErrorResponse(); }, action);
        }

        /// <summary>
        /// Same as RequestSafeGameStep, differing only in the default action string.
        /// </summary>
        protected void RequestDoorGameStep(RequestDelegate requestFunc, System.Action<BonusGameState> OnResponse, System.Action OnErrorResponse, string action = "door")
        {
            requestFunc(() => { OnResponse(GameState.BonusGame); }, () => { OnErrorResponse(); }, action);
        }

        protected void SetEnableColliders(bool enable)
        {
            // Null entries in the array are skipped.
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i] != null)
                    colliders[i].enabled = enable;
            }
        }

        protected delegate void RequestDelegate(System.Action OnResponse, System.Action OnErrorResponse, string action);
    }
}
