/*
 * Drives a support request form. Start fills the subject popup with two short subject keys, fills
 * in the name from the session and disables the inputs; values are then set through native prompt
 * and picker dialogs, whose callbacks write into the inputs. Send either opens registration, or
 * checks the fields, maps the short subject to its long text and sends the request with the
 * profile e-mail. It shows a message box on success and a toast on failure. subjects and
 * subjectsArray hold the same two short keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

public class SupportController : MonoBehaviour
{
    private SessionData session = SessionData.Instance;

    public UIPopupList SubjectsPopup;
    public Transform NameInputTransform;
    public Transform MessageInputTransform;
    public UILabel CurrentSubject;

    private UIInput nameInput;
    private UIInput messageInput;

    private string userName;

    /// <summary>
    /// Maps each short subject shown in the form to the long text sent as the request subject.
    /// </summary>
    private Dictionary<string, string> subjects = new Dictionary<string, string>();
    /// <summary>
    /// The same short keys in the same order, used as the picker's items, so a picker index maps
    /// directly into it.
    /// </summary>
    private string[] subjectsArray = new string[2];
    
    private void Start()
    {
        subjects.Add(Constants.SupportShortSubject1, "Вопрос администрации сайта");
        subjects.Add(Constants.SupportShortSubject2, "Вопрос технической службе поддержки");

        SubjectsPopup.items = new List<string>(subjects.Keys);
        SubjectsPopup.value = SubjectsPopup.items[0];

        LogUtil.D(this, string.Format("Current subject: [{0}]", CurrentSubject.text));

        messageInput = MessageInputTransform.GetComponent<UIInput>();
        nameInput = NameInputTransform.GetComponent<UIInput>();

        userName = !string.IsNullOrEmpty(session.FirstName) ? session.FirstName : string.Empty;
        nameInput.value = userName;

        SubjectsPopup.enabled = false;
        nameInput.enabled = false;
        messageInput.enabled = false;

        subjectsArray[0] = Constants.SupportShortSubject1;
        subjectsArray[1] = Constants.SupportShortSubject2;
    }

    public void NameSubmit()
    {
    }
    public void OnInputName()
    {
        NativeDialogs.Instance.ShowPromptMessageBox(string.Empty, 
            Constants.NativeInputNameHeader,
            nameInput.value,
            new[] { Constants.DialogOkayButton, Constants.DialogCancelButton },
            false,
            OnNameOK);
    }

    private void OnNameOK(string value, string button)
    {
        OnNameOKEnd(value, button);
    }

    private void OnNameOKEnd(string value, string button)
    {
        // Only OK does anything. A blank or whitespace name shows an error toast and reopens the
        // prompt with the previous value.
        if (button.Equals(Constants.DialogOkayButton))
        {
            if (string.IsNullOrEmpty(value.Trim()))
            {
                PhoneUtils.ShowToast(Constants.SupportNameFieldError);
                OnInputName();
            }
            else
            {
                PopupManager.CloseSystemPopup();
                nameInput.value = value;
            }
        }
    }

    public void OnSubjectPicker()
    {
        // Picker rect is half the screen width, centred, with height and top both width / 14; e.g.
        // a width of 1080 gives 540 by 77 at x 270, y 77.
        float width = (Screen.width / 2);
        float height = Screen.width / 14;
        Rect rect = new Rect((Screen.width - width) / 2, height, width, height);
        // Preselects the current subject; an unknown label falls back to the first.
        var index = Array.IndexOf(subjectsArray, CurrentSubject.text);

        NativePicker.Instance.ShowSimplePicker(
            rect, 
            subjectsArray,
            index > -1 ? index : 0,
            Constants.SupportSubjectField, 
            Constants.DialogCancelButton, 
            Constants.DialogOkayButton, 
            null, 
            OnSelectAction,
            OnCancelAction);
    }

    private void OnSelectAction(long index)
    {
        OnSelectActionEnd(index);
    }

    private void OnSelectActionEnd(long index)
    {
        SubjectsPopup.value = subjectsArray[index];

        LogUtil.D(this, string.Format("Current subject: [{0}]", CurrentSubject.text));
    }

    protected void OnCancelAction()
    {

    }

    public void MessageSubmit()
    {
    }
    public void OnInputMessage()
    {
        NativeDialogs.Instance.ShowPromptMessageBox(string.Empty,
            Constants.SupportMessageField,
            messageInput.value,
            new[] {Constants.DialogOkayButton, Constants.DialogCancelButton},
            false,
            OnMessageOK);
    }

    private void OnMessageOK(string value, string button)
    {
        OnMessageOKEnd(value, button);
    }

    private void OnMessageOKEnd(string value, string button)
    {
        if (button.Equals(Constants.DialogOkayButton))
        {
            // A message shorter than 11 characters after trimming is rejected and the prompt
            // reopens; an accepted value is stored untrimmed.
            if (string.IsNullOrEmpty(value.Trim()) || (value.Trim().Length < 11))
            {
                PhoneUtils.ShowToast(Constants.SupportMessageFieldError);
                OnInputMessage();
            }
            else
            {
                messageInput.value = value;
            } 
        }
    }

    public void Send()
    {
        // Users flagged to register get the registration popup instead, with its type set to
        // Support.
        if (session.ShowRegisterPopup)
        {
            session.RegistrationPopupType = RegistrationType.Support;
            PopupManager.Open("RegistrationPopup");
            return;
        }
        if (!CheckFields()) return;

        // CurrentSubject's text must be one of the short keys; otherwise the dictionary lookup
        // throws.
        var subject = subjects[CurrentSubject.text];
        var addressee = session.UserData.Profile.UserContact.Email;
        // Replaces the literal two-character sequence backslash-s with a space; this is not a
        // regex.
        var message = messageInput.value.Replace("\\s", " ");
        var userName = nameInput.value.Replace("\\s", " ");

        // The system popup stays open until a callback runs: failure closes it, and success opens
        // it again and shows a message box whose button closes all popups.
        PopupManager.OpenSystemPopup();
        ServerHelper.SendSupportRequest(userName,addressee, subject, message, delegate()
        {
            PopupManager.OpenSystemPopup();
            NativeDialogs.Instance.ShowMessageBox(Constants.SupportSuccessTitle, Constants.SupportSuccessMessage, new[] { Constants.DialogOkayButton }, false, OnClickAction);
        }, delegate()
        {
            PopupManager.CloseSystemPopup();
            PhoneUtils.ShowToast(Constants.ServerError);
        });
    }

    public void OpenOnlineChat()
    {
        PopupManager.Open("OnlineСhatPopup");
    }

    private void OnClickAction(string s)
    {
        PopupManager.CloseAllPopups();
    }

    private bool CheckFields()
    {
        bool result = true;
        // Both checks run, so both fields can be marked; a message under 10 characters fails.
        // Fields that pass are not reset to the normal sprite here.
        if (string.IsNullOrEmpty(messageInput.value) || (messageInput.value != null && messageInput.value.Length < 10))
        {
            PhoneUtils.ShowToast(Constants.SupportMessageFieldError);
            var background = MessageInputTransform.Find("Background").gameObject.GetComponent<UISprite>();
            background.spriteName = "textfields_anketa_bad";
            result = false;
        }
        if (string.IsNullOrEmpty(nameInput.value))
        {
            PhoneUtils.ShowToast(Constants.SupportNameFieldError);
            var background = NameInputTransform.Find("Background").gameObject.GetComponent<UISprite>();
            background.spriteName = "textfields_anketa_bad";
            result = false;
        }

        return result;
    }
}
