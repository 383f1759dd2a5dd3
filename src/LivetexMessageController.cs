/*
 * Holds one chat row's data and widgets. Setters fill the labels and keep the fields that
 * SaveMessage writes to the session, and the state string decides which of the time, resend and
 * sending widgets are visible. ReSend sends the row's text again and, on success, updates and
 * saves the row like a new delivery.
 */
using UnityEngine;
using DalveRa;

public class LivetexMessageController : MonoBehaviour
{
    public UILabel messageText;
    public UILabel sendingText;
    public UIButton resendButton;
    public UILabel messageTime;
    public UIWidget messageContainerWidget;
    public UI2DSprite messageBackground;

    private string state;
    private string messageType;
    public long timestamp;
    private int direction;
    private long id;

    /// <summary>
    /// Exactly one widget shows for Delivered, Error or Sending; any other state hides all three.
    /// </summary>
    public void SetState(string state)
    {
        this.state = state;
        if (messageTime != null)
        {
            messageTime.gameObject.SetActive(this.state.Equals("Delivered"));
        }
        if (resendButton != null)
        {
            resendButton.gameObject.SetActive(this.state.Equals("Error"));
        }
        if (sendingText != null)
        {
            sendingText.gameObject.SetActive(this.state.Equals("Sending"));
        }
    }

    public void SetMessageType(string messageType)
    {
        this.messageType = messageType;
    }

    public void SetTime(long timestamp)
    {
        this.timestamp = timestamp;
        // AddText skips empty text, so an empty formatted time leaves the label unchanged.
        AddText(messageTime, NumberUtil.FormatTime(timestamp));
    }

    public void SetDirection(int direction)
    {
        this.direction = direction;
    }

    public void SetID(long id)
    {
        this.id = id;
    }

    public void SetMessage(string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            // Strips leading and trailing asterisks, spaces and single quotes; e.g. "**hi '"
            // becomes "hi". Null or empty input leaves the label as it is.
            char[] charactersToTrim = { '*', ' ', '\''};
            AddText(messageText, message.Trim(charactersToTrim));
        }
    }

    public void SetWidth(int width)
    {
        if (messageContainerWidget != null)
        {
            messageContainerWidget.width = width;
        }
    }

    public void ReSend()
    {
        SetState("Sending");
        // Sends the label's text, which was already trimmed by SetMessage.
        ServerHelper.LivetexSendMessage(messageText.text, delegate(Server.Response.LivetexSendMessageResponse response)
        {
            SetTime(response.Timestamp);
            SetState("Delivered");
            SetDirection(Constants.SettingsLivetexClientDirection);
            SetID(response.ID);
            SaveMessage();
            // Records the new ID so polling won't add the message again.
            SessionData.Instance.LivetexLocalMessagesId.Add(response.ID);
        }, delegate()
            {
                SetState("Error");
            });
    }

    public void SaveMessage()
    {
        SessionData.Instance.SaveLivetexMessage(timestamp, messageType, state, messageText.text, direction, id);
    }

    public int GetHeight()
    {
        return messageContainerWidget.height;
    }

    private void AddText(UILabel field, string text)
    {
        if (field != null && !string.IsNullOrEmpty(text))
        {
            field.text = text;
        }
    }
}
