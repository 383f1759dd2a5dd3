/*
 * Shows the amount a double-up would reach, twice the current total win, in an info box. OnEnable
 * already shows the value, so the first DoubleNextStepMessage after each enable is ignored. Later
 * steps refresh the value after 3 seconds.
 */
using UnityEngine;
using DalveRa;

namespace SweetLife
{
    public class InfoBoxDouble : BaseSlotBehaviour
    {
        public GameObject infoRoot;
        public UILabel DoubleToValue;
        bool firstStep = true;

        void Awake()
        {
           ActivateListener();
           ResetState();
        }

        void OnEnable()
        {
            ShowNextDouble();
        }

        void OnDisable()
        {
            firstStep = true;
        }

        public override void DoubleNextStepMessage()
        {
            if (!firstStep)
            {
                Invoke("ShowNextDouble", 3f);
            }
            firstStep = false;
        }

        private void ShowNextDouble()
        {
            // E.g. a total win of 40 shows 80.
            ShowDouble(GameState.CurrentGame.TotalWinScore * 2);
        }

        public void ShowDouble(double value)
        {
            DoubleToValue.text = StringUtil.FormatMoney(value);
            infoRoot.SetActive(true);
            DoubleToValue.enabled = true;
        }

        public void ResetState()
        {
            infoRoot.SetActive(false);
            DoubleToValue.enabled = false;
        }
    }

}
