using UnityEngine;

/**
 * Abstract logic for top bars.
 * @see TopBar Top bar for real gamehall
 **/
public abstract class AbstractTopBar : MonoBehaviour
{

    /// <summary>
    /// User balance
    /// </summary>
    public UILabel BalanceLabel;

    /* Top bar controls */

    /// <summary>
    /// Button for change game sound state
    /// </summary>
    [Header("Top bar controls")]
    public UIButton soundButton;

    /// <summary>
    /// Button for change help
    /// </summary>
    public GameObject HelpButton;

    /// <summary>
    /// Button for comeback
    /// </summary>
    public GameObject BackButton;

    public GameObject OnlineChatButton;

    protected Sprite SoundNormalState;

    protected Sprite SoundDisableState;

    protected AudioController BackgroundAudioController;

    /// <summary>
    /// The shared session singleton, taken when the component is created.
    /// </summary>
    protected SessionData session = SessionData.Instance;


    /// <summary>
    /// Initialization of data
    /// </summary>
    public virtual void OnStart()
    {
        if (soundButton)
        {
            // The button's starting normal and disabled sprites become the on and off icons that
            // SetSoundState swaps between.
            SoundNormalState = soundButton.normalSprite2D;
            SoundDisableState = soundButton.disabledSprite2D;
        }
        SetSoundState();
    }

    /// <summary>
    /// Go to game lobby
    /// </summary>
    public virtual void GoToGamehall()
    {
        // The objects are found by name, so a renamed object is silently skipped. Assets are
        // unloaded after the destroys, once they are no longer in use.
        GameObject slotMenu = GameObject.Find("SlotMenuLoader");
        if (slotMenu != null)
        {
            NGUITools.Destroy(slotMenu);
        }
        GameObject uiRoot = GameObject.Find("UI Root (2D)");
        if (uiRoot != null)
        {
            NGUITools.Destroy(uiRoot);
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Change game sound state
    /// </summary>
    public virtual void ChangeSoundState()
    {
        // Sound and music are both set from the inverse of IsSoundEnabled, so after one press they
        // always match.
        var soundEnabled = !session.IsSoundEnabled;
        session.IsPlaySound = soundEnabled;
        session.IsPlayMusic = soundEnabled;
        SetSoundState();
    }

    /// <summary>
    /// Set game sound state
    /// </summary>
    public void SetSoundState()
    {
        if (soundButton)
        {
            // Hover is set too, so the icon does not change back on hover.
            soundButton.hoverSprite2D = session.IsSoundEnabled ? SoundNormalState : SoundDisableState;
            soundButton.normalSprite2D = session.IsSoundEnabled ? SoundNormalState : SoundDisableState;
        }
        // Not assigned here. It is skipped while unset.
        if (BackgroundAudioController)
        {
            BackgroundAudioController.ChangeBackgroundState(session.IsPlayMusic);
        }
    }
}
