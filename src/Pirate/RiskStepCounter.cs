/*
 * Counts double-up steps and shows the matching number sprite.
 */
using UnityEngine;

using DalveRa;

namespace Pirate
{
    public class RiskStepCounter : BaseSlotBehaviour
    {
        [SerializeField] Sprite[] numSprites;
        [SerializeField] SpriteRenderer counterRenderer;
        int step;

        void OnEnable()
        {
            // Starts at -1 so the first DoubleNextStepMessage shows numSprites[0]; steps past the
            // array leave the last sprite in place.
            step = -1;
        }

        public override void DoubleNextStepMessage()
        {
            step++;

            if ( step < numSprites.Length )
                counterRenderer.sprite = numSprites[step];
        }
    }
}
