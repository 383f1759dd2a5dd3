/*
 * Shows the double-up info box with twice the current TotalWinScore on each DoubleNextStepMessage.
 * ShowDouble hides the box, sets the SpriteNumber's value and format, then shows it again.
 * ChoiceIsMade and ResetState hide it, and Start hides it at first.
 */
using UnityEngine;

using DalveRa;

namespace Pirate
{
    public class InfoBoxDouble : BaseSlotBehaviour
    {
        [SerializeField] GameObject infoBox;

        void Start()
        {
            ResetState();
        }

        public override void DoubleNextStepMessage()
        {
            ShowDouble(GameState.CurrentGame.TotalWinScore * 2);
        }

        /// <summary>
        /// Что-то выбрал - всё скрываем
        /// </summary>
        public void ChoiceIsMade()
        {
            infoBox.SetActive(false);
        }

        [SerializeField] Sprite emptySprite;
        [SerializeField] Sprite[] numSprites;
        [SerializeField] UI2DSprite[] spriteFields;
        [SerializeField] SpriteNumber sn;
        public void ShowDouble( double value )
        {
            ResetState();
            SetDoubleValue( value );
            infoBox.SetActive(true);
        }

        void SetDoubleValue(double value)
        {
            sn.Value = value;
            // The format flag is the negation of SessionData's IsUSD.
            sn.SetFormat( !SessionData.Instance.IsUSD );
        }

        void ResetState()
        {
            infoBox.SetActive(false);
        }
    }
}
