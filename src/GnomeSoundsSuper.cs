/*
 * Maps super game and bonus game broadcast messages to named SoundManager sounds, and wagon win
 * and wagon lose share bonus:open.
 */
using UnityEngine;
using DalveRa;

public class GnomeSoundsSuper : MonoBehaviour {

    // Super Game

    public void SuperGameShowScoreMessage() {
        SoundManager.Instance.Play("super:show:win");
    }

    public void SuperGameChooseChestMessage() {
        SoundManager.Instance.Play("super:open");
    }

    public void SuperGameChestWinMessage() {
        SoundManager.Instance.Play("super:win");
    }

    public void SuperGameChestLoseMessage() {
        SoundManager.Instance.Play("super:lose");
    }


    // Bonus Game

    public void BonusGameLeverStartMessage() {
        SoundManager.Instance.Play("bonus:pull");
    }

    public void BonusGameWagonLoseMessage() {
        SoundManager.Instance.Play("bonus:open");
    }

    public void BonusGameWagonWinMessage() {
        SoundManager.Instance.Play("bonus:open");
    }

    public void BonusGameSlimeSoundMessage(bool protect) {
        // A protected slime appends :umb, giving bonus:lose:umb, otherwise the sound is plain
        // bonus:lose.
        SoundManager.Instance.Play("bonus:lose" + (protect ? ":umb" : string.Empty));
    }

    public void BonusGameGemSoundMessage() {
        SoundManager.Instance.Play("bonus:win");
    }
    
    /// <summary>
    /// Both handlers are empty, so these messages play no sound here.
    /// </summary>
    public void BonusGameGnomeWagonCompleteMessage() { }
    public void zzzBonusGameGnomeWagonCompleteMessage() { }
}
