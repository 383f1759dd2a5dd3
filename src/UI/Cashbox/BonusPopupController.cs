using Server.Response.User;
using UnityEngine;

namespace UI.Cashbox
{
    /// <summary>
    /// The cashier's bonus offer, on the cashier's root object. Init runs once the cashier has
    /// loaded its data: it closes the cashier's preloader and offers, in the bonus popup, the
    /// player's available bonus of highest priority that is taken through the cashier and whose
    /// popup is known. Taking it there (EVENT_BONUS_TAKEN with the bonus sum) is passed on to the
    /// deposit tab as EVENT_CLOSE_BONUS_POPUP, which selects that sum.
    /// </summary>
    public class BonusPopupController : MonoBehaviour
    {
        private readonly SessionData session = SessionData.Instance;

        private bool isListening;

        public void Init()
        {
            PopupManager.CloseSystemPopup();

            Bonus offer = FindOffer();
            if (offer == null)
            {
                return;
            }

            if (!isListening)
            {
                EventMessenger.AddListener<int>(EventMessenger.EVENT_BONUS_TAKEN, OnBonusTaken);
                isListening = true;
            }

            session.BonusSysNameToShow = offer.SysName;
            PopupManager.Open(Constants.BonusLocalizedPopupTemplate);
        }

        /// <summary>
        /// The available bonuses come sorted by priority, highest first.
        /// </summary>
        private Bonus FindOffer()
        {
            if (session.UserBonuses == null || session.UserBonuses.AvailableBonuses == null)
            {
                return null;
            }

            foreach (Bonus bonus in session.UserBonuses.AvailableBonuses)
            {
                BonusItemInfo info = BonusDataHelper.Instance.GetBonusItemInfo(bonus.SysName);
                if (info != null && !info.IsGameHall())
                {
                    return bonus;
                }
            }

            return null;
        }

        private void OnBonusTaken(int sum)
        {
            EventMessenger.Broadcast<int>(EventMessenger.EVENT_CLOSE_BONUS_POPUP, sum);
        }

        private void OnDestroy()
        {
            if (isListening)
            {
                EventMessenger.RemoveListener<int>(EventMessenger.EVENT_BONUS_TAKEN, OnBonusTaken);
            }
        }
    }
}
