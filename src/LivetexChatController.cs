/*
 * Runs an in-app chat screen. On start it switches to portrait, replays messages stored in the
 * session and polls the server at a fixed interval for new ones, adding one row per message from
 * one of three prefabs. The session's LivetexLocalMessagesId list records which IDs are already
 * shown or saved, so polling, history replay and sending don't add the same message twice. A sent
 * message gets a row in state Sending with ID 0 right away, and the server's reply updates that
 * row. Each size change lays out the table again and, at the end of the frame, shifts the clip
 * panel by any overflow.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Server.Response;
using UnityEngine;
using DalveRa;

public class LivetexChatController : MonoBehaviour
{
    public UIWidget parentContainer;

    public UILabel operatorName;
    public UILabel operatorStatus;
    public UIInput clientMessage;

    public GameObject clientMsgPrefab;
    public GameObject operatorMsgPrefab;
    public GameObject closeMsgPrefab;
    public GameObject messageContainer;

    public UIWidget containerWidget;
    public UIPanel subPanel;
    public UIWidget tableWidget;

    private UITable table;
    private Vector2 scrollPanelSize;
    /// <summary>
    /// Screen size at the last SetSize; Update compares against it to detect resolution or
    /// orientation changes.
    /// </summary>
    private Vector2 screenSize;

    /// <summary>
    /// Screen height above which the whole container is scaled down; see GetScreenScale.
    /// </summary>
    private const int MAX_HEIGHT = 600;

    /// <summary>
    /// Every row created by SetLivetexMessage, in creation order; used to set row widths and to sum
    /// row heights.
    /// </summary>
    private List<LivetexMessageController> messageList = new List<LivetexMessageController>();

    private SessionData session = SessionData.Instance;

    private void Start()
    {
        // Starts empty each time the screen opens; history replay, polling and sends fill it again
        // for this screen.
        session.LivetexLocalMessagesId = new List<long>();

        SetStatus();

        // open portrait mode
        session.IsPortraitMode = true;
        PhoneUtils.ChangeOrientation(false);
        Screen.orientation = ScreenOrientation.Portrait;
        // Clears the flag the background poller sets when new messages arrive.
        session.IsShowNewLivetexMessageButton = false;
        table = tableWidget.GetComponent<UITable>();
        // The first poll runs right away; later ones run every Constants.SettingsLivetexWaitTime
        // seconds.
        StartCoroutine(GetMessage());
        StartCoroutine(ShowPreviousMessages());
        SetSize();

        // Cancelling input clears the typed text.
        EventDelegate.Set(clientMessage.onCancel, CancelMessage);
    }

    private void CancelMessage()
    {
        clientMessage.value = string.Empty;
    }

    private void Update()
    {
        // SetSize stores the new size itself, so this fires once per change.
        if (screenSize.x != Screen.width || screenSize.y != Screen.height)
        {
            SetSize();
        }
    }

    private IEnumerator GetMessage()
    {
        // Loops until Unity stops the coroutine, which happens when the object is destroyed or
        // deactivated.
        while(true)
        {
            // When offline, it skips the request but still waits and tries again, and it refreshes
            // the operator label on each pass.
            if (SetStatus())
            {
                ServerHelper.LivetexCheckTextMessage(delegate(LivetexListMessageResponse response)
                {
                    foreach(var item in response.MessageList)
                    {
                        // Skips messages already shown, sent from here or replayed from history.
                        if (!session.LivetexLocalMessagesId.Contains(item.ID))
                        {
                            var msgPrefab = GetPrefabByType(item.Type, item.Direction);
                            if (msgPrefab != null)
                            {
                                // A closed item is shown only without text, and any other type
                                // only with text. For example, a hold with empty text is dropped
                                // and its ID is not recorded, so the next poll checks it again.
                                if (string.IsNullOrEmpty(item.Text) && item.Type == "closed" ||
                                    !string.IsNullOrEmpty(item.Text) && item.Type != "closed")
                                {
                                    var controller = SetLivetexMessage(msgPrefab, item.Type, item.Text, item.Timestamp, "Delivered", item.Direction, item.ID);
                                    controller.SetID(item.ID);
                                    controller.SaveMessage();
                                    session.LivetexLocalMessagesId.Add(item.ID);
                                    // A message or hold keeps background checking on; a closed
                                    // item turns it off.
                                    SetOnlineChatState(item.Type);
                                }
                            }
                        }
                    }
                }, delegate ()
                {
                });
            }

            yield return new WaitForSeconds(Constants.SettingsLivetexWaitTime);
        }
    }

    /// <summary>
    /// Maps type and direction to a row prefab: a message uses the operator or client prefab by
    /// direction, hold uses the operator prefab, closed uses the close prefab, and any other type
    /// gives null, which callers skip.
    /// </summary>
    private GameObject GetPrefabByType(string type, int direction)
    {
        GameObject prefab = null;
        switch (type)
        {
            case "message":
                if (direction == Constants.SettingsLivetexOperatorDirection)
                {
                    prefab = operatorMsgPrefab;
                }
                else
                {
                    prefab = clientMsgPrefab;
                }
                break;

            case "hold":
                prefab = operatorMsgPrefab;
                break;

            case "closed":
                prefab = closeMsgPrefab;
                break;
        }

        return prefab;
    }

    public void Send()
    {
        // Empty input does nothing.
        if (clientMessage != null && !string.IsNullOrEmpty(clientMessage.value))
        {
            if (SetStatus())
            {
                // добавляем
                var sentMessage = SetLivetexMessage(clientMsgPrefab, "message", clientMessage.value, DateUtil.GetCurrentTime(), "Sending", Constants.SettingsLivetexClientDirection, 0);
                // The text is copied before the field is cleared. The row was created with ID 0,
                // which SetLivetexMessage never skips.
                string clientMessageValue = clientMessage.value;
                clientMessage.value = string.Empty;
                //отправляем
                ServerHelper.LivetexSendMessage(clientMessageValue, delegate(LivetexSendMessageResponse response)
                {
                    // On success the row takes the server's time and ID, is saved, and its ID is
                    // recorded so the next poll doesn't add it again.
                    sentMessage.SetTime(response.Timestamp);
                    sentMessage.SetState("Delivered");
                    sentMessage.SetID(response.ID);
                    sentMessage.SaveMessage();
                    session.LivetexLocalMessagesId.Add(response.ID);
                    SetOnlineChatState("message");
                }, delegate()
                {
                    // On failure the row is left in state Error, which shows its resend button.
                    sentMessage.SetState("Error");
                });
            }
            else
            {
                PopupManager.CloseSystemPopup();
                PhoneUtils.ShowToast(Constants.LostConnection);
            }
        }
    }

    /// <summary>
    /// Static, so the background poller applies the same rule; unknown types leave
    /// IsCheckOnlineChat unchanged.
    /// </summary>
    public static void SetOnlineChatState(string messageType)
    {
        switch (messageType)
        {
            case "message":
                SessionData.Instance.IsCheckOnlineChat = true;
                break;

            case "hold":
                SessionData.Instance.IsCheckOnlineChat = true;
                break;

            case "closed":
                SessionData.Instance.IsCheckOnlineChat = false;
                break;
        }
    }

    /// <summary>
    /// Returns "Delivered" for any state passed in.
    /// </summary>
    public static string GetLivetexMessageState(string state)
    {
        const string result = "Delivered";

        return result;
    }

    private bool SetStatus()
    {
        // Online means the session is not in offline mode and a network is available; the operator
        // label reflects only this local check.
        bool onlineState = !session.IsOfflineMode && PhoneUtils.IsNetworkAvailable();
        SetOperatorStatus(onlineState);

        return onlineState;
    }

    private void SetOperatorStatus (bool state) {
        operatorStatus.text = state ? "Оператор онлайн" : "Оператор не в сети";
    }

    /// <summary>
    /// Creates a row under messageContainer and fills it. Returns null if the prefab is null, if
    /// the ID is already shown (ID 0 is always allowed), or if the instance has no
    /// LivetexMessageController. Callers record the ID themselves.
    /// </summary>
    private LivetexMessageController SetLivetexMessage(GameObject messagePrefab, string type, string message, long time, string state, int direction, long id)
    {
        if (messagePrefab != null)
        {
            if (!session.LivetexLocalMessagesId.Contains(id) || id == 0)
            {
                var item = NGUITools.AddChild(messageContainer, messagePrefab);
                if (item != null)
                {
                    var livetexMessage = item.GetComponent<LivetexMessageController>();
                    if (livetexMessage != null)
                    {
                        // Added before filling, so the SetSize call below includes this row.
                        messageList.Add(livetexMessage);
                        livetexMessage.SetTime(time);
                        livetexMessage.SetDirection(direction);
                        livetexMessage.SetMessageType(type);
                        livetexMessage.SetMessage(message);
                        livetexMessage.SetState(state);
                        SetSize();
                        return livetexMessage;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
        return null;
    }

    private IEnumerator ShowPreviousMessages()
    {
        yield return new WaitForSeconds(0.5f);
        if (session.LivetexMessageInfoList != null && session.LivetexMessageInfoList.Count > 0)
        {
            // Replays stored messages sorted by key.
            foreach (var item in session.LivetexMessageInfoList.OrderBy(i => i.Key))
            {
                GameObject prefab = GetPrefabByType(item.Value.MessageType, item.Value.Direction);

                if (prefab != null)
                {
                    SetLivetexMessage(prefab, item.Value.MessageType, item.Value.MessageText, item.Value.Timestamp, "Delivered", item.Value.Direction, item.Value.ID);
                    // Records the ID so polling won't add this message again.
                    session.LivetexLocalMessagesId.Add(item.Value.ID);
                    SetSize();
                }
            }
        }
    }

    private void RepositionTable()
    {
        if (table != null)
        {
            table.Reposition();
        }
    }

    private void SetSize()
    {
        // Stored first, so Update stops firing for this size.
        screenSize = new Vector2(Screen.width, Screen.height);
        int height = Screen.height;
        int width = Screen.width;

        parentContainer.width = width;
        parentContainer.height = height;
        // Screens taller than MAX_HEIGHT are scaled down; e.g. a 1200-pixel-tall screen gives 600
        // / 1200 = 0.5.
        parentContainer.transform.localScale = new Vector2(GetScreenScale(), GetScreenScale());

        if (containerWidget != null)
        {
            scrollPanelSize = new Vector2(width, containerWidget.height);
            LogUtil.D("Scroll panel size =>" + scrollPanelSize);
            if (subPanel != null)
            {
                // The clip region is full width and container height, centred at the origin.
                subPanel.baseClipRegion = new Vector4(0, 0, width, containerWidget.height);
            }

            if (tableWidget != null)
            {
                tableWidget.width = width;
                // Puts the table at y = half the container height, the top edge of the centred
                // clip region.
                tableWidget.transform.localPosition = new Vector2(tableWidget.transform.localPosition.x, containerWidget.height / 2);
            }
        }

        foreach (var item in messageList)
        {
            item.SetWidth(width);
        }

        RepositionTable();

        // The scroll offset needs laid-out rows, so it is computed later in a coroutine.
        StartCoroutine(SetMainScrollPanelOffset());
    }

    private IEnumerator SetMainScrollPanelOffset()
    {
        // Waits for the end of the frame, lays out the table again, then sums the row heights.
        yield return new WaitForEndOfFrame();
        RepositionTable();
        int fullHeight = 0;
        foreach(var item in messageList)
        {
            fullHeight += item.GetHeight();
        }
        SetUIPanelOffset(subPanel, fullHeight);
        // Child BoxColliders are enabled only when the summed height is greater than the clip
        // height.
        SetAllChildColliderState(subPanel.gameObject, fullHeight > subPanel.finalClipRegion.w);
    }

    /// <summary>
    /// Recursively sets every BoxCollider under parent (but not on parent itself) to state.
    /// </summary>
    private void SetAllChildColliderState(GameObject parent, bool state)
    {
        if (parent == null) return;

        foreach (Transform child in parent.transform)
        {
            if(child == null) continue;

            var boxCollider = child.gameObject.GetComponent<BoxCollider>();
            if(boxCollider != null)
            {
                boxCollider.enabled = state;
            }

            SetAllChildColliderState(child.gameObject, state);
        }
    }

    private void SetUIPanelOffset(UIPanel panel, float panelContentHeight)
    {
        // Only overflow moves the panel; e.g. content 900 high in a 600-high clip gives offset
        // 300, clipOffset.y = -300 and panel y = 300. When content fits, the previous offset is
        // left unchanged.
        if (panelContentHeight > panel.finalClipRegion.w)
        {
            float offset = panelContentHeight - panel.finalClipRegion.w;
            panel.clipOffset = new Vector2(panel.clipOffset.x, -offset);
            panel.transform.localPosition = new Vector2(panel.clipOffset.x, offset);
        }
    }

    private float GetScreenScale()
    {
        float scale = 1;
        // The scale is never above 1.
        if (Screen.height > MAX_HEIGHT)
        {
            scale = (float)MAX_HEIGHT / Screen.height;
        }

        return scale;
    }
    
    public void CloseChat()
    {
        // Undoes Start's portrait setup; OnDestroy also calls this.
        session.IsPortraitMode = false;
        PhoneUtils.ChangeOrientation(true);
    }

    void OnDestroy()
    {
        CloseChat();
    }
}
