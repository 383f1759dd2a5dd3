/*
 * Exposes a public method that plays the "bonus:barrel:dice" sound through SoundManager.
 */
using UnityEngine;

using DalveRa;

namespace Pirate
{
    public class DiceSelector : MonoBehaviour
    {
        public void PlayDiceSound()
        {
            SoundManager.Instance.Play( "bonus:barrel:dice" );
        }
    }
}
