using UnityEngine;

namespace Island
{
    /// <summary>
    /// One line of the Island super bonus, picked by a click on its collider: the character goes
    /// to it, the pick goes to the game, and the lines stop taking clicks until the game is shown
    /// again. When the game reports this line's result, the character plays the win or the fail.
    /// </summary>
    public class BonusGameLine : MonoBehaviour
    {
        [SerializeField]
        private int id;

        private SuperBonusGame game;

        private void Awake()
        {
            game = GetComponentInParent<SuperBonusGame>();
            game.EventLineSelected += OnLineSelected;
        }

        private void OnDestroy()
        {
            game.EventLineSelected -= OnLineSelected;
        }

        private void OnClick()
        {
            game.SetLinesCollidersState(false);
            game.MoveCharacterToSelectedLine(this);
            game.LineSelected(id);
        }

        private void OnLineSelected(int line, bool win)
        {
            if (line != id)
            {
                return;
            }
            SBGManAnimator man = game.GetComponentInChildren<SBGManAnimator>();
            if (win)
            {
                man.PlayWin();
            }
            else
            {
                man.PlayFail();
            }
        }
    }
}
