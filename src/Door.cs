/*
 * Runs a pick-one-of-three-keys bonus round. OnEnable resets the vault, animators, end panels and
 * key colliders; SetKey locks in the pick and asks ServerHelper.DoorBonusGame for the outcome. On
 * success it plays either the winning sequence through timed invokes (Open at 1 s, SetMedal at 2
 * s, Win at 3 s) or the losing one (End at 2 s). On failure it cancels pending invokes and ends
 * the bonus through CommonHelper.SlotController.BonusGameEnded.
 */
using UnityEngine;
using DalveRa;

public class Door : MonoBehaviour
{
    [SerializeField] private UILabel WinWinLabel, LoseWinLabel;
    [SerializeField] private GameObject medal;
    [SerializeField] private UILabel coef;

    [SerializeField] private GameObject WinEnd, LoseEnd;

    [SerializeField] private Collider Key1Collider, Key2Collider, Key3Collider;
    [SerializeField] private GameObject Vault;

    [SerializeField] private Animator VaultAnimated, Keyboard, Wheel;

    [SerializeField] private Door2 Bonus3;

    private void OnEnable() 
    {
        medal.SetActive(false);
        VaultAnimated.gameObject.SetActive(false);
        Vault.SetActive(true);
        Keyboard.Play("Reset");
        Wheel.Play("Reset");
        WinEnd.SetActive(false);
        LoseEnd.SetActive(false);
        Key1Collider.enabled = true;
        Key1Collider.gameObject.SetActive(true);
        Key2Collider.enabled = true;
        Key2Collider.gameObject.SetActive(true);
        Key3Collider.enabled = true;
        Key3Collider.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds the bonus score to the info-bar win one second before Win runs, so the win label
    /// includes it.
    /// </summary>
    private void SetMedal()
    {
        medal.SetActive(true);
        coef.text = GameState.BonusGame.Coef.ToString();
        PlayRewardSound();
        CommonHelper.SlotMenuInfoBar.Win += GameState.BonusGame.Score;
    }

    /// <summary>
    /// Disabling all three colliders blocks a second pick. Only the key passed in stays visible, so
    /// an object that is not one of the three hides them all.
    /// </summary>
    public void SetKey(GameObject Key)
    {
        SoundManager.Instance.Play("select");
        Key1Collider.enabled = false;
        Key2Collider.enabled = false;
        Key3Collider.enabled = false;
        Key1Collider.gameObject.SetActive(Key1Collider.gameObject == Key);
        Key2Collider.gameObject.SetActive(Key2Collider.gameObject == Key);
        Key3Collider.gameObject.SetActive(Key3Collider.gameObject == Key); 

        System.Action success = () =>
        {
            // The branch depends on GameState.BonusGame.StartDoor2Game as it stands when the
            // success callback runs.
            if(GameState.BonusGame.StartDoor2Game)
            {
                Wheel.Play("Wheel");
                Keyboard.Play("Win");
                // Invoke looks these methods up by name, so renaming Open, SetMedal, Win or End
                // breaks the sequence without a compile error.
                Invoke("Open",1f);
                Invoke("SetMedal",2f);
                Invoke("Win",3f);
            }
            else
            {
                Wheel.Play("Wheel");
                Keyboard.Play("Lose");
                Invoke("End",2f);
            }
        };

        System.Action failure = () =>
        {
            // Drops any steps already queued before ending the bonus.
            CancelInvoke();
            EndGame();
        };
        ServerHelper.DoorBonusGame(success, failure, "door");
    }

    private void Open()
    {
        Vault.SetActive(false);
        VaultAnimated.gameObject.SetActive(true);
        VaultAnimated.Play("Open");
    }

    /// <summary>
    /// Hides this round and activates the Door2 object in Bonus3.
    /// </summary>
    public void StartDoor2()
    {
        gameObject.SetActive(false);
        Bonus3.gameObject.SetActive(true);
    }

    private void Win()
    {
        WinWinLabel.text = CommonHelper.SlotMenuInfoBar.Win.ToString();
        medal.SetActive(false);
        WinEnd.SetActive(true);
    }

    private void End()
    {
        LoseWinLabel.text = CommonHelper.SlotMenuInfoBar.Win.ToString();
        LoseEnd.SetActive(true);
        SoundManager.Instance.Play("lose");
        SoundManager.Instance.Stop("bonus:background");
    }

    /// <summary>
    /// Public entry point to EndGame.
    /// </summary>
    public void Ending() 
    {
        EndGame();
    }


    private void EndGame() 
    {
        CommonHelper.SlotController.BonusGameEnded();
    }

    public void PlayRewardSound()
    {
        SoundManager.Instance.Play("reward");
    }
}
