using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// Highlights the card the player picked in the five-card double (the player's cards 1 to 4).
    /// </summary>
    public class RiskPickersController : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer[] pickers;

        public void Activate1()
        {
            Activate(0);
        }

        public void Activate2()
        {
            Activate(1);
        }

        public void Activate3()
        {
            Activate(2);
        }

        public void Activate4()
        {
            Activate(3);
        }

        /// <summary>
        /// No card highlighted.
        /// </summary>
        public void ResetState()
        {
            foreach (SpriteRenderer picker in pickers)
            {
                picker.enabled = false;
            }
        }

        private void Activate(int index)
        {
            pickers[index].enabled = true;
        }
    }
}
