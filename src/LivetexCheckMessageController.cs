/*
 * Polls the server in the background while the game hall is shown, the chat popup is closed and
 * online-chat checking is on. Each returned message is saved to the session and raises the
 * new-message flag. When the condition becomes false, control passes to a loop that checks again
 * at the same interval and restarts polling once the condition holds.
 */
using System.Collections;
using UnityEngine;
using DalveRa;

public class LivetexCheckMessageController : MonoBehaviour
{
    private SessionData session = SessionData.Instance;

    private void Start()
    {
        StartCoroutine(GetMessage());
    }

    private IEnumerator GetMessage()
    {
        while (IsCheckMessage())
        {
            yield return new WaitForSeconds(Constants.SettingsLivetexWaitTime);
            // Checked again after the wait, because the state may have changed during it.
            if (!IsCheckMessage()) break;

            ServerHelper.LivetexCheckTextMessage(delegate(Server.Response.LivetexListMessageResponse response)
            {
                foreach (var item in response.MessageList)
                {
                    session.IsShowNewLivetexMessageButton = true;
                    session.SaveLivetexMessage(item.Timestamp, item.Type, "Delivered", item.Text, item.Direction, item.ID);
                    LivetexChatController.SetOnlineChatState(item.Type);
                    }
            },
           () =>
           {
            });
        }

        StartCoroutine(RestoreGetMessage());
    }

    private IEnumerator RestoreGetMessage()
    {
        while (!IsCheckMessage())
        {
            yield return new WaitForSeconds(Constants.SettingsLivetexWaitTime);
        }
        StartCoroutine(GetMessage());
    }

    private bool IsCheckMessage()
    {
        return session.IsGamehallScene && !PopupManager.IsPopupOpened("OnlineСhatPopup") && SessionData.Instance.IsCheckOnlineChat;
    }
}
