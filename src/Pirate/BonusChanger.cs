/*
 * Activates only the bonus root whose name matches the keyword of the first current super game and
 * deactivates the rest; with no super games, all roots are left as they are. EndBonus hands the
 * bonus end to the slot controller.
 */
using System;
using UnityEngine;

namespace Pirate
{
    public class BonusChanger : MonoBehaviour
    {
        [Serializable]
        private class BonusRoot
        {
            public GameObject bonusRoot;
            public string bonusName = string.Empty;
        };

        [SerializeField]
        private BonusRoot[] bonuses;

        private void OnEnable()
        {
            if (DalveRa.GameState.CurrentGame.CurrentSuperGames.Count == 0)
            {
                return;
            }

            var keyword = DalveRa.GameState.CurrentGame.CurrentSuperGames[0].Keyword;

            foreach (BonusRoot root in bonuses)
            {
                // Comparison is exact, so a root whose name matches no keyword is turned off.
                if (root.bonusName == keyword)
                {
                    root.bonusRoot.SetActive(true);
                }
                else
                {
                    root.bonusRoot.SetActive(false);
                }
            }
        }

        public void EndBonus()
        {
            CommonHelper.SlotController.BonusGameEnded();
        }
    }
}
