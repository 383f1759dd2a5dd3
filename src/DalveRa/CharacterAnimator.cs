/*
 * Base for character animators in the risk game. The virtual risk hooks only play the matching
 * sound, so an override that still wants the sound must call base.
 */
using DalveRa;

namespace DalveRa
{
    public abstract class CharacterAnimator : BaseSlotBehaviour
    {
        public abstract void ResetState();

        public virtual void RiskWinAnimate()
        {
            SoundManager.Instance.Play("risk:win");
        }

        public virtual void RiskLoseAnimate()
        {
            SoundManager.Instance.Play("risk:lose");
        }

        public virtual void RiskWinForward()
        {
            SoundManager.Instance.Play("risk:forward");
        }
    }
}
