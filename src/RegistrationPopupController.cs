using UnityEngine;
using DalveRa;
using Server.Response;

/// <summary>
/// The registration popup (Constants.RegistrationPopup) that settings, the support form and the
/// cashier open for an account without an e-mail. The e-mail that the player gives becomes the
/// account's; EVENT_EMAIL_REGISTERED then tells it to the screen that opened the popup, and the
/// popup closes.
/// </summary>
public class RegistrationPopupController : MonoBehaviour
{
    public void OnInputEmail()
    {
        NativeDialogs.Instance.ShowPromptMessageBox(string.Empty,
            Constants.NativeInputEmailAddressRegistration,
            string.Empty,
            new[] {Constants.DialogOkayButton, Constants.DialogCancelButton},
            false,
            OnEmailOK);
    }

    private void OnEmailOK(string value, string button)
    {
        string email = value.Trim();
        // Cancel or an empty answer sends nothing.
        if (!button.Equals(Constants.DialogOkayButton) || string.IsNullOrEmpty(email))
        {
            return;
        }

        // ChangeEmail reloads the profile before it answers, so the caller finds the e-mail there.
        ServerHelper.ChangeEmail(email, delegate()
        {
            EventMessenger.Broadcast(EventMessenger.EVENT_EMAIL_REGISTERED, email);
            PopupManager.Close(Constants.RegistrationPopup);
        }, (ErrorData error) =>
        {
            PhoneUtils.ShowToast(StringUtil.List2Str(error.getAllMessage(), "\n"), true);
        });
    }
}
