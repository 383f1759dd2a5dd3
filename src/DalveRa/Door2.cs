using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// The vault's second stage, shown by Door.StartDoor2 once the vault has opened: the player
    /// picks one of its doors and the server decides (a "door" step). A win shows the medal with
    /// the coefficient and adds the score to the info bar's win, a loss the lose screen; Ending
    /// (the end screens' button) puts the key stage back for the next bonus and returns to the
    /// reels. A failed request returns at once.
    /// </summary>
    public class Door2 : MonoBehaviour
    {
        [SerializeField] private Door door;
        [SerializeField] private Collider[] doorColliders;
        [SerializeField] private GameObject medal;
        [SerializeField] private UILabel coef;
        [SerializeField] private GameObject WinEnd, LoseEnd;

        private void OnEnable()
        {
            foreach (Collider doorCollider in doorColliders)
            {
                doorCollider.enabled = true;
            }
            medal.SetActive(false);
            WinEnd.SetActive(false);
            LoseEnd.SetActive(false);
        }

        public void SetDoor()
        {
            SoundManager.Instance.Play("select");
            foreach (Collider doorCollider in doorColliders)
            {
                doorCollider.enabled = false;
            }
            ServerHelper.DoorBonusGame(() =>
            {
                if (GameState.BonusGame.Score > 0)
                {
                    medal.SetActive(true);
                    coef.text = GameState.BonusGame.Coef.ToString();
                    CommonHelper.SlotMenuInfoBar.Win += GameState.BonusGame.Score;
                    WinEnd.SetActive(true);
                }
                else
                {
                    LoseEnd.SetActive(true);
                }
            }, Ending, "door");
        }

        public void Ending()
        {
            door.gameObject.SetActive(true);
            gameObject.SetActive(false);
            CommonHelper.SlotController.BonusGameEnded();
        }
    }
}
