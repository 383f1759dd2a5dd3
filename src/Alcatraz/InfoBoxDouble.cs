/*
 * Info box for the doubling screen: it plays the waiting sound when enabled and, on either double
 * message, shows twice the current total win as the amount reachable.
 */
using UnityEngine;
using DalveRa;

namespace Alcatraz
{
    public class InfoBoxDouble : BaseSlotBehaviour
    {
        public GameObject DoubleToText;
        public UILabel DoubleToValue;

        private void OnEnable()
        {
            DalveRa.SoundManager.Instance.Play("risk:wait");
        }

        public override void DoubleNextStepMessage()
        {
            ShowDouble(GameState.CurrentGame.TotalWinScore * 2);
        }

        public override void DoubleMessage()
        {
            ShowDouble(GameState.CurrentGame.TotalWinScore * 2);
        }

        public void ShowDouble(double value)
        {
            DoubleToValue.text = value.FormatMoney();
            DoubleToText.SetActive(true);
            DoubleToValue.enabled = true;
        }
    }
}
