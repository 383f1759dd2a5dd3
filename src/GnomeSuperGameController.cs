/*
 * Runs the chest round from choice to payout. Choosing a chest stores its id and sends a door
 * request through ServerHelper; a reply is relayed as OnServerResponseComplete, while an error
 * ends the game at once. After the key animation it broadcasts a chest open win or lose, chosen by
 * whether Coef and Score are both positive, and after the open animation it broadcasts the
 * matching result, counts the prize into the info bar and ends the game. GameEnded broadcasts
 * SuperGameResetMessage, hides the container and tells the SlotController the bonus ended.
 */
using UnityEngine;
using System.Collections;

public class GnomeSuperGameController : MonoBehaviour {
    public GameObject gameContainer;
    public UILabel[] prizeLabels;
    public float prizeTime = 2f;

    private GameObject bonusGameContainer;
    /// <summary>
    /// Set on each choice and reused by every later broadcast and as the prize label index.
    /// </summary>
    private int choosedChestId;

    void Start () {
        // Every later broadcast goes through this field, so the tagged container must exist when
        // Start runs.
        bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        if (bonusGameContainer == null) {
            LogUtil.D(this, "Warning! Can't find gameobject with tag 'BonusGameContainer' (GnomeSuperGameController) ");
        }
    }

    // BonusGame

    public void BonusGameStart() {
        ResetState();
    }

    public void SuperGameResetMessage() {
        ResetLabels();
    }

    private void ResetState() {
        ResetLabels();
        // SuperGameResetMessage only clears the labels, while bonus start and GameEnded also hide
        // the container.
        gameContainer.SetActive(false);
    }

    private void ResetLabels() {
        for (int i = 0; i < prizeLabels.Length; i++) {
            UILabel label = prizeLabels[i];
            if (label != null) {
                label.text = string.Empty;
            }
        }
    }

    public void BonusGameWinMessage() {
        gameContainer.SetActive(true);
    }

    // SuperGame

    public void SuperGameChooseChestMessage(int chestId) {
        choosedChestId = chestId;
        ServerHelper.DoorBonusGame(OnServerResponse, OnServerError, "door");
    }

    private void OnServerError() {
        GameEnded();
    }

    private void OnServerResponse() {
        bonusGameContainer.BroadcastMessage("OnServerResponseComplete", SendMessageOptions.DontRequireReceiver);
    }

    public void SuperGameKeyAnimationCompleteMessage() {
        // The same test is used again after the open animation, so the opening and the final
        // result show the same outcome.
        if (DalveRa.GameState.BonusGame.Coef > 0 && DalveRa.GameState.BonusGame.Score > 0) {
            bonusGameContainer.BroadcastMessage("SuperGameOpenChestWinMessage", choosedChestId, SendMessageOptions.DontRequireReceiver);
        } else {
            bonusGameContainer.BroadcastMessage("SuperGameOpenChestLoseMessage", choosedChestId, SendMessageOptions.DontRequireReceiver);
        }          
    }

    public void SuperGameOpenAnimationCompleteMessage() {
        // Stopping coroutines first means a repeated message restarts the delay instead of running
        // two payouts.
        StopAllCoroutines();
        StartCoroutine(DelayedGameReset());
        if (DalveRa.GameState.BonusGame.Coef > 0 && DalveRa.GameState.BonusGame.Score > 0) {
            bonusGameContainer.BroadcastMessage("SuperGameChestWinMessage", choosedChestId, SendMessageOptions.DontRequireReceiver);
        } else {
            bonusGameContainer.BroadcastMessage("SuperGameChestLoseMessage", choosedChestId, SendMessageOptions.DontRequireReceiver);
        }     
    }

    IEnumerator DelayedGameReset() {
        yield return new WaitForSeconds(2f);
        // The score message goes out first, then the count runs to completion, and only one second
        // after that does the game end.
        bonusGameContainer.BroadcastMessage("SuperGameShowScoreMessage", choosedChestId, SendMessageOptions.DontRequireReceiver);
        yield return StartCoroutine(ShowTotalScore());
        yield return new WaitForSeconds(1);
        GameEnded();
    }

    private void GameEnded() {
        bonusGameContainer.BroadcastMessage("SuperGameResetMessage", SendMessageOptions.DontRequireReceiver);
        ResetState();
        GameObject slotMenuGameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
        if (slotMenuGameContainer != null) {
            SlotController slotControllerScript = slotMenuGameContainer.GetComponent<SlotController>();
            slotControllerScript.BonusGameEnded();
        }
    }

    private IEnumerator ShowTotalScore() {
        var infoBarGameObject = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");
        var infoBar = infoBarGameObject.GetComponent<SlotMenuInfoBar>();
        var coef = DalveRa.GameState.BonusGame.Coef;
        // Splitting prizeTime over coef steps keeps the whole count near prizeTime; for example,
        // prizeTime 2 and Coef 4 give 0.5 seconds per step, and a Coef of 0 or less skips the
        // loop.
        var time = prizeTime / coef;
        while (coef > 0) {
            --coef;
            yield return new WaitForSeconds(time);
            // Each tween runs from coef + 1 down to coef, and tweenOnUpdateCallBack writes the
            // values into the chosen chest's label, so Coef 4 counts 4 to 3, 3 to 2, 2 to 1 and 1
            // to 0.
            iTween.ValueTo(gameObject, iTween.Hash("from", coef + 1, "to", coef, "time", time, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.easeOutQuad));
            DalveRa.SoundManager.Instance.Play("bonus:money");

            double bet = DalveRa.GameState.CurrentGame.TotalBet;
            // While coef + 1 is at least 1, Mathf.Min gives 1, so each step adds one TotalBet to
            // the displayed win.
            infoBar.Win += Mathf.Min(1, coef + 1) * bet;
        }
        ResetLabels();
        // After the count, the info bar is set to TotalWinScore, so the shown total ends on the
        // game state value rather than the running sum.
        infoBar.Win = DalveRa.GameState.CurrentGame.TotalWinScore;
    }

    private void tweenOnUpdateCallBack(int newValue) {
        // choosedChestId indexes prizeLabels, so every chest id needs a matching label.
        prizeLabels[choosedChestId].text = newValue + string.Empty;
    }
}
