/*
 * Runs a settings popup with several tabs: sound, music and notification toggles, a two-step
 * personal data form, an agreement page with a paged EULA, and a language list. Start fills every
 * widget from the shared session and reopens the tab saved in GamePrefs. Fields are edited through
 * native prompts and pickers. Their callbacks validate the text and restyle the field's
 * WarningIcon and Background sprites, with activeControl carrying the edited field from a prompt
 * to its callback. SaveForm passes the form through SettingsFieldsChecker, copies the inputs into
 * the session and sends them with ServerHelper. A successful save or an accepted agreement closes
 * the popup only when EVENT_SETTINGS_CLOSED has a listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

using UnityEngine;

using Server.Response;
using DalveRa;



/// <summary>
/// Окно настроек
/// </summary>
public class SettingsController : BaseController
{
    /// <summary>
    /// Tabs are addressed by their position in this list, and that index is stored under
    /// "SettingsActiveTab". Reordering the list therefore changes which tab a saved index reopens.
    /// </summary>
    public List<GameObject> ActiveTabList;

    /// <summary>
    /// The three checkbox objects are read through their UIToggle components. SetStartState skips
    /// any that are unassigned.
    /// </summary>
    public GameObject SoundCheckbox;

    public GameObject MusicCheckbox;

    public GameObject NotificationCheckbox;

    /// <summary>
    /// Formatted with Constants.ApplicationVersion. The language handler in FillLanguage formats it
    /// again after Constants.Reload.
    /// </summary>
    public UILabel VersionLabel;

    public UILabel LoginLabel;

    public GameObject Language;

    public GameObject FormStep1;

    public GameObject FormStep2;

    public UIInput NameInput;

    public UIInput SurnameInput;

    public UIInput PatronymicInput;

    /// <summary>
    /// Holds the date as dd.MM.yyyy. SaveForm parses it with ParseExact and that exact pattern, so
    /// every writer must use the same format.
    /// </summary>
    public UIInput BirthDateInput;

    public UIInput BirthDateInputBurzh;

    public UIToggle MaleToggle;

    public UIToggle FemaleToggle;

    public UIPopupList CountryPopup;

    public UIInput TownInput;

    public UILabel PhoneCodeInput;

    public UIInput PhoneInputBurzh;

    public UIInput PhoneInput;

    public UIInput PostindexInput;

    public UIInput AddressInput;

    public UILabel EmailLabel;

    /// <summary>
    /// Each of these label objects is looked up by child name: WarningIcon and Background sprites,
    /// plus a HiddenInputLabel whose UILocalize key gives the field's display name. The prompt
    /// callbacks also read and write the UILabel on the object itself.
    /// </summary>
    public GameObject NameLabel;

    public GameObject SurnameLabel;

    public GameObject PatronymicLabel;

    public GameObject BirthDateLabel;

    public GameObject BirthDateLabelBurzh;

    public GameObject CountryLabel;

    public GameObject TownLabel;

    public GameObject PhoneLabel;

    public GameObject PhoneLabelBurzh;

    public GameObject PostindexLabel;

    public GameObject AddressLabel;

    /// <summary>
    /// These containers switch between the two layouts chosen by isBurzh in Start.
    /// </summary>
    public GameObject PatronymicContainer;

    public GameObject BirthDateContainer;

    public GameObject BirthDateContainerBurzh;

    public GameObject PhoneContainerBurzh;

    public GameObject PhoneContainer;

    public UIButton AcceptButton;

    public UILabel AcceptLabel;

    public UIToggle AcceptAgreementCheckbox;

    /// <summary>
    /// Only one page is meant to be active at a time. SetActivePage finds the shown page by
    /// scanning for the first active one.
    /// </summary>
    public List<GameObject> EULAPages;

    public UILabel CurrentPageLabel;

    public UILabel TotalPagesLabel;

    public UIScrollView ScrollView;

    /// <summary>
    /// Awake disables each of these inputs, so their values are set from code and from dialog
    /// callbacks.
    /// </summary>
    public List<UIInput> UnityControls;

    /// <summary>
    /// Start finds this with FindObjectOfType. GoToStep2 and SaveForm dereference it, so the scene
    /// must contain one.
    /// </summary>
    private SettingsFieldsChecker fieldsChecker;

    private int lastActiveTabIndex;

    /// <summary>
    /// Stays DateTime.MinValue until the user picks a date. OpenDatePicker treats MinValue as
    /// "nothing picked yet".
    /// </summary>
    private DateTime newDate;

    /// <summary>
    /// Set by OnInputPopup and OnInputPopupWithCheck, then read by their callbacks. A second prompt
    /// opened before the first returns would redirect the first result to the new field.
    /// </summary>
    private GameObject activeControl;

    /// <summary>
    /// EULA page currently shown, ranging from 0 to lastPageIndex.
    /// </summary>
    private int currentPageIndex;

    private int lastPageIndex;

    private bool isBurzh = false;

    /// <summary>
    /// Runs before Start and turns off the listed inputs and the country popup component. It then
    /// syncs the toggles and the agreement state from the session.
    /// </summary>
    private void Awake()
    {
        foreach (UIInput input in UnityControls)
        {
            input.enabled = false;
        }

        CountryPopup.enabled = false;

        SetStartState();
        isBurzh = false;
    }

    private void Start()
    {
        PopupManager.SetDepthForChild(gameObject, 3);
        fieldsChecker = FindObjectOfType<SettingsFieldsChecker>();
        // The saved tab is only restored in real mode. Otherwise the first tab opens. SetActiveTab
        // records the index again, and OnDisable persists it.
        lastActiveTabIndex = session.IsRealMode ? GamePrefs.GetInt("SettingsActiveTab", 0) : 0;
        SetActiveTab(GetTabByIndex(lastActiveTabIndex));
        // This selects the default country. SetBirthDateAndPhone below then replaces it with the
        // session's country when one is set.
        FillCountryList();

        // OnDisable removes this listener.
        EventMessenger.AddListener<DateTime>(EventMessenger.EVENT_BIRTHDATE_CHANGED, OnUserBirthdateRefresh);

        NameInput.value = session.FirstName;
        SurnameInput.value = session.LastName;
        PatronymicInput.value = session.MiddleName;

        PhoneContainer.SetActive(!isBurzh);
        PhoneContainerBurzh.SetActive(isBurzh);
        PatronymicContainer.SetActive(!isBurzh);
        BirthDateContainerBurzh.SetActive(isBurzh);
        BirthDateContainer.SetActive(!isBurzh);

        
        // The phone and birth date fields are filled here, and again after a save fails on the
        // mobile field.
        SetBirthDateAndPhone();

        // Sex 0 ticks Male and 1 ticks Female. Any other value leaves both toggles untouched.
        // SaveForm writes 0 when Male is ticked and 1 otherwise.
        switch (session.Sex)
        {
            case 0:
                MaleToggle.value = true;
                FemaleToggle.value = false;
                break;
            case 1:
                FemaleToggle.value = true;
                MaleToggle.value = false;
                break;
        }

        TownInput.value = session.City;


        PostindexInput.value = session.ZipCode;
        AddressInput.value = session.Address;

        VersionLabel.text = string.Format(Constants.ApplicationVersion, session.SlotVariables.BuildVersion);
        LoginLabel.text = string.Format(Constants.ServerTemplateLogin, session.Profile.Login);

        // Keeps the notification toggle in step with session.IsShowNotification.
        StartCoroutine(UpdateNotificationCheckBox());
        // CutEmail also removes its EVENT_EMAIL_REGISTERED listener. Here it only formats the
        // stored address.
        CutEmail(session.UserData.Profile.UserContact.Email);
        

        currentPageIndex = 0;
        // With 5 pages, indices run from 0 to 4, TotalPagesLabel shows "5" and CurrentPageLabel
        // starts at "1".
        lastPageIndex = EULAPages.Count - 1;

        TotalPagesLabel.text = EULAPages.Count.ToString();
        CurrentPageLabel.text = (1).ToString();
        // The language selector stays hidden until FillLanguage turns it on.
        Language.SetActive(false);
    }

    private void SetBirthDateAndPhone()
    {
        // Falls back to the session's default country when none is stored. The same value feeds
        // CountryPopup.
        string country = !string.IsNullOrEmpty(session.Country) ? session.Country : session.GetDefaultCountry();
        CountryPopup.value = country;
        // The session's Mobile takes priority. The profile contact's mobile is used only when
        // Mobile is null or empty.
        string mobile = string.IsNullOrEmpty(session.Mobile) ? session.UserData.Profile.UserContact.Mobile : session.Mobile;
        // With no birth date stored, the input is cleared instead of showing a placeholder date.
        BirthDateInput.value = session.BirthDate.HasValue ? session.BirthDate.Value.ToString("dd.MM.yyyy") : string.Empty;
        PhoneInput.value = StringUtil.FormatMobile(mobile);
    }

    /// <summary>
    /// Turns ellipsis on and sets maxLineCount to 0, then wraps the address with NGUIText.WrapText
    /// and shows the result. Finally it limits the label to one line.
    /// </summary>
    private void CutEmail(string email)
    {
        EmailLabel.overflowEllipsis = true;
        EmailLabel.maxLineCount = 0;
        string fittedEmail;
        NGUIText.WrapText(email, out fittedEmail, false, false, true);
        EmailLabel.text = fittedEmail;
        EmailLabel.maxLineCount = 1;

        // CutEmail is subscribed to EVENT_EMAIL_REGISTERED in ShowEmailPopup and unsubscribes
        // itself, so it runs once per subscription.
        EventMessenger.RemoveListener<string>(EventMessenger.EVENT_EMAIL_REGISTERED, CutEmail);
    }

    /// <summary>
    /// Appends every known language to the popup and selects the current one. A change stores the
    /// choice under "AppLanguage", reloads Constants and refreshes the top bar and version text.
    /// Each call appends the items again and adds another onChange handler.
    /// </summary>
    private void FillLanguage()
    {
        Language.SetActive(true);
        UIPopupList langPopupList = Language.GetComponent<UIPopupList>();
        foreach (string language in Localization.knownLanguages)
        {
            langPopupList.AddItem(language);
        }
        langPopupList.value = Localization.language;
        EventDelegate.Add(langPopupList.onChange, delegate
        {
            Localization.language = langPopupList.value;
            GamePrefs.Add("AppLanguage", langPopupList.value);
            Constants.Reload();
            TopBar.Instance.Refresh();
            VersionLabel.text = string.Format(Constants.ApplicationVersion, session.SlotVariables.BuildVersion);
        });
    }

    private void OnUserBirthdateRefresh(DateTime dateTime)
    {
        // Birth dates broadcast from elsewhere are shown in the same dd.MM.yyyy form that SaveForm
        // parses.
        BirthDateInput.value = dateTime.ToString("dd.MM.yyyy");
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            // On regaining focus, the toggles and agreement state are read again from the session.
            SetStartState();
        }
    }

    private GameObject GetTabByIndex(int index)
    {
        // No bounds check: the index must exist in ActiveTabList.
        return ActiveTabList[index];
    }

    /// <summary>
    /// Every 3.5 seconds, sets the toggle to session.IsShowNotification if the two differ. The loop
    /// has no exit and ends only when Unity stops the coroutine with its object.
    /// </summary>
    private IEnumerator UpdateNotificationCheckBox()
    {
        UIToggle toggle = NotificationCheckbox.GetComponent<UIToggle>();
        while (true)
        {
            if (toggle != null && toggle.value != session.IsShowNotification)
            {
                toggle.value = session.IsShowNotification;
            }
            yield return new WaitForSeconds(3.5f);
        }
    }

    private void OnDisable()
    {
        // Persists the tab index so the next Start can reopen the same tab in real mode.
        GamePrefs.Add("SettingsActiveTab", lastActiveTabIndex);
        EventMessenger.RemoveListener<DateTime>(EventMessenger.EVENT_BIRTHDATE_CHANGED, OnUserBirthdateRefresh);
    }

    private void FillCountryList()
    {
        // Items are appended, so the order matches GetSortedCountryList. That order is also what
        // ShowCountryPicker uses to locate the current country's index.
        foreach (string country in session.GetSortedCountryList())
        {
            CountryPopup.items.Add(country);
        }
        CountryPopup.value = session.GetDefaultCountry();
    }

    /// <summary>
    /// Hides every tab, then shows the given one. A tab tagged "FormActiveTab" always restarts at
    /// form step 1. IndexOf returns -1 for a tab missing from the list, and that -1 would then be
    /// saved.
    /// </summary>
    private void SetActiveTab(GameObject tab)
    {
        DeactivateAllTabs();
        tab.SetActive(true);
        if (tab.tag.Equals("FormActiveTab"))
        {
            GoToStep1();
        }
        lastActiveTabIndex = ActiveTabList.IndexOf(tab);
    }

    private void DeactivateAllTabs()
    {
        foreach (GameObject activeTabObject in ActiveTabList)
        {
            activeTabObject.SetActive(false);
        }
    }

    private void SetStartState()
    {
        if (MusicCheckbox != null)
        {
            MusicCheckbox.GetComponent<UIToggle>().value = session.IsPlayMusic;
        }
        if (SoundCheckbox != null)
        {
            SoundCheckbox.GetComponent<UIToggle>().value = session.IsPlaySound;
        }
        if (NotificationCheckbox != null)
        {
            NotificationCheckbox.GetComponent<UIToggle>().value = session.IsShowNotification;
        }
        if (AcceptAgreementCheckbox != null)
        {
            // Shows the permanent acceptance when it exists and otherwise the tick kept for this
            // session. The accept button stays enabled only while the agreement is not yet
            // accepted.
            AcceptAgreementCheckbox.value = session.IsAcceptAgreement ? session.IsAcceptAgreement : session.SessionAcceptAgreement;
            AcceptButton.isEnabled = !session.IsAcceptAgreement;
        }
    }

    // Обработчики вкл/выкл музыки, звуков, push notifications
    public void RevertMusicState()
    {
        // Flips the stored flag, then lets the top bar redraw its sound indicator. The UIToggle is
        // not written here.
        session.IsPlayMusic = !session.IsPlayMusic;
        TopBar.Instance.SetSoundState();
        LogUtil.D(this, "session.isPlayMusic: " + session.IsPlayMusic);
    }

    public void RevertSoundState()
    {
        session.IsPlaySound = !session.IsPlaySound;
        TopBar.Instance.SetSoundState();
        LogUtil.D(this, "session.isPlaySound: " + session.IsPlaySound);
    }

    public void RevertNotificationState()
    {
        // Switching notifications off also clears the ones already scheduled.
        // IsNotificationSettingChanged is set on every toggle, in either direction.
        session.IsShowNotification = !session.IsShowNotification;
        if (!session.IsShowNotification)
        {
            NotificationCenter.Instance.RemoveAllNotification();
        }
        session.IsNotificationSettingChanged = true;
        LogUtil.D(this, "session.isShowNotification: " + session.IsShowNotification);
    }

    

    // AGREEMENT WINDOW
    public void CheckAcceptAgreement()
    {
        // Once the agreement is accepted permanently, the label, checkbox and button are locked
        // into the accepted state and nothing else changes.
        if (session.IsAcceptAgreement)
        {
            AcceptLabel.text = Constants.AgreementAccepted;
            AcceptAgreementCheckbox.value = true;
            AcceptButton.isEnabled = false;
            return;
        }

        AcceptLabel.text = Constants.AgreementAccept;
        // Before acceptance, the button is enabled only while the box is ticked. The tick is
        // mirrored into SessionAcceptAgreement, which SetStartState restores.
        AcceptButton.isEnabled = AcceptAgreementCheckbox.value;
        session.SessionAcceptAgreement = AcceptAgreementCheckbox.value;
    }

    public void AcceptAgreement()
    {
        // The flag must be set before CheckAcceptAgreement so that it takes the accepted branch
        // and disables the button.
        session.IsAcceptAgreement = true;
        CheckAcceptAgreement();
        // The window closes only when something listens to EVENT_SETTINGS_CLOSED. Otherwise it
        // stays open after accepting.
        if (EventMessenger.IsEventExist(EventMessenger.EVENT_SETTINGS_CLOSED))
        {
            EventMessenger.Broadcast(EventMessenger.EVENT_SETTINGS_CLOSED);
            PopupManager.Close("Setting");
        }
    }

    public void GoToStep1()
    {
        GoToStep(FormStep1);
    }

    public void GoToStep2()
    {
        // CheckStep1 fills errorMessage on failure, and the message is shown as a toast while the
        // form stays on step 1.
        string errorMessage = string.Empty;
        if (fieldsChecker.CheckStep1(out errorMessage))
        {
            GoToStep(FormStep2);
            return;
        }

        PhoneUtils.ShowToast(errorMessage, true);
    }

    public void SaveForm()
    {
        string errorMessage = string.Empty;
        // Only step 2 is checked here, with step 1 checked by GoToStep2 before reaching it. Every
        // text field is stored trimmed, or as an empty string.
        if (fieldsChecker.CheckStep2(out errorMessage))
        {
            // Only StringUtil.OnlyDigit's output of the phone text is stored as Mobile.
            string mobile = StringUtil.OnlyDigit(PhoneInput.value);
            session.FirstName = !string.IsNullOrEmpty(NameInput.value.Trim()) ? NameInput.value.Trim() : string.Empty;
            session.LastName = !string.IsNullOrEmpty(SurnameInput.value.Trim()) ? SurnameInput.value.Trim() : string.Empty;
            session.MiddleName = !string.IsNullOrEmpty(PatronymicInput.value.Trim()) ? PatronymicInput.value.Trim() : string.Empty;
            // ParseExact with InvariantCulture accepts only dd.MM.yyyy, for example "05.03.1990".
            // Any other shape throws here.
            session.BirthDate = DateTime.ParseExact(BirthDateInput.value, "dd.MM.yyyy", CultureInfo.InvariantCulture);
            session.Sex = MaleToggle.value ? 0 : 1;
            // The country comes from CountryLabel's text, which the picker sets, and falls back to
            // the default country. CountryPopup is not read here.
            session.Country = GetCountryName();
            session.City = !string.IsNullOrEmpty(TownInput.value) ? TownInput.value.Trim() : string.Empty;
            session.Mobile = !string.IsNullOrEmpty(mobile) ? mobile : string.Empty;
            session.ZipCode = !string.IsNullOrEmpty(PostindexInput.value.Trim()) ? PostindexInput.value.Trim() : string.Empty;
            session.Address = !string.IsNullOrEmpty(AddressInput.value.Trim()) ? AddressInput.value.Trim() : string.Empty;
            session.AddMobile(session.Mobile);

            // The system popup opened here is closed in either callback of SaveUserData.
            PopupManager.OpenSystemPopup();
            SaveUserData();
            return;
        }

        PhoneUtils.ShowToast(errorMessage, true);
    }

    private void SaveUserData()
    {
        // On success, a native message box is shown, and its button leads to OnSavedSuccess. On
        // failure, the system popup closes and all error messages are shown, one per line.
        ServerHelper.SaveUserData(() =>
        {
            NativeDialogs.Instance.ShowMessageBox(Constants.NativeMessageSavedHeader, Constants.NativeMessageSavedText, new[] { Constants.DialogOkayButton }, false, OnSavedSuccess);
        }, (ErrorData error) =>
        {
            PopupManager.CloseSystemPopup();
            // When the server rejects the mobile field, user data is reloaded and the phone, birth
            // date and country fields are refilled from the session.
            if (error.ValidationErrDesc != null &&
                error.ValidationErrDesc.ContainsKey("mobile"))
            {
                ServerHelper.LoadUserData(() =>
                    {
                        SetBirthDateAndPhone();
                    }
                );
            }
            
            PhoneUtils.ShowToast(StringUtil.List2Str(error.getAllMessage(), "\n"), true);
        });
    }

    private void OnSavedSuccess(string value)
    {
        // The picker and dialog callbacks each forward to an ...End method that does the work.
        OnSavedSuccessEnd(value);
    }

    private void OnSavedSuccessEnd(string value)
    {
        // Closes the system popup opened by SaveForm. The window itself closes only when
        // EVENT_SETTINGS_CLOSED has a listener.
        PopupManager.CloseSystemPopup();
        if (EventMessenger.IsEventExist(EventMessenger.EVENT_SETTINGS_CLOSED))
        {
            EventMessenger.Broadcast(EventMessenger.EVENT_SETTINGS_CLOSED);
            PopupManager.Close("Setting");
        }
    }

    private void GoToStep(GameObject formStep)
    {
        // Both steps are hidden first, so exactly one is visible afterwards.
        FormStep1.SetActive(false);
        FormStep2.SetActive(false);

        formStep.SetActive(true);
    }

    private bool isSoundEnabled()
    {
        // Returns false only when both music and sound are off.
        if (!session.IsPlayMusic &&
            !session.IsPlaySound)
        {
            return false;
        }
        return true;
    }

    private Rect toScreenRect(Rect rect)
    {
        // Both corners are converted from GUI space to screen space and the size is rebuilt from
        // them. With a GUI offset of (5,5), the rect (10,20,100,50) becomes (15,25,100,50).
        Vector2 topLeft = new Vector2(rect.x, rect.y);
        Vector2 bottomRight = topLeft + new Vector2(rect.width, rect.height);
        topLeft = GUIUtility.GUIToScreenPoint(topLeft);
        bottomRight = GUIUtility.GUIToScreenPoint(bottomRight);
        return new Rect(topLeft.x, topLeft.y, bottomRight.x - topLeft.x, bottomRight.y - topLeft.y);
    }

    public void OnClosePopup()
    {
        // Unlike AcceptAgreement, this broadcasts EVENT_SETTINGS_CLOSED without checking for
        // listeners.
        EventMessenger.Broadcast(EventMessenger.EVENT_SETTINGS_CLOSED);
        PopupManager.Close("Setting");
    }

    public void ShowCountryPicker()
    {
        // Screen.width / 2 and / 14 are integer divisions. With a width of 1080, the rect is (270,
        // 77, 540, 77).
        float width = Screen.width / 2;
        float height = Screen.width / 14;

        Rect rect = new Rect((Screen.width - width) / 2, height, width, height);
        // When the current value is not in the list, IndexOf gives -1 and the picker starts at
        // index 0.
        int selectedIndex = Array.IndexOf(session.GetSortedCountryList(), CountryPopup.value);

        NativePicker.Instance.ShowSimplePicker(rect,
                                               session.GetSortedCountryList(),
                                               selectedIndex > -1 ? selectedIndex : 0,
                                               Constants.NativeInputCountryHeader,
                                               Constants.DialogCancelButton,
                                               Constants.DialogOkayButton,
                                               null,
                                               OnAddCountryAction,
                                               OnCanceledCountryAction
                                              );
    }

    private void OnAddCountryAction(long countryIndex)
    {
        OnAddCountryActionEnd(countryIndex);
    }

    protected void OnCanceledCountryAction()
    {
        OnCanceledCountryActionEnd();
    }

    private void OnAddCountryActionEnd(long countryIndex)
    {
        // The picked index is resolved through session.GetCountryByIndex, and the result updates
        // the popup, the phone code and the label. The warning is cleared and a stored zip code is
        // validated again.
        UISprite warningIco = (CountryLabel.transform.Find("WarningIcon")).gameObject.GetComponent<UISprite>();
        UISprite background = (CountryLabel.transform.Find("Background")).gameObject.GetComponent<UISprite>();

        string country = session.GetCountryByIndex((int)countryIndex);
        CountryPopup.value = country;
        SetCountryPhoneCode(country);
        CountryLabel.GetComponent<UILabel>().text = country;
        warningIco.enabled = false;
        background.spriteName = "textfields_anketa_normal";
        // Re-runs the zip code check against the current input.
        CheckZipCode();
    }

    protected void OnCanceledCountryActionEnd()
    {
        LogUtil.D("[OnPickerCanceledAction]");
        UISprite background = CountryLabel.transform.Find("Background").gameObject.GetComponent<UISprite>();
        // Cancelling while no country is shown raises a toast and reopens the picker. The user
        // leaves the loop only by picking a country. The background is set to
        // "textfields_anketa_good" in every case.
        if (string.IsNullOrEmpty(CountryLabel.GetComponent<UILabel>().text))
        {
            UISprite warningIco = CountryLabel.transform.Find("WarningIcon").gameObject.GetComponent<UISprite>();

            string key = CountryLabel.transform.Find("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
            string fieldLabel = Localization.Get(key);
            warningIco.enabled = false;

            PhoneUtils.ShowToast(string.Format(Constants.FieldError, fieldLabel), true);

            ShowCountryPicker();
        }
        background.spriteName = "textfields_anketa_good";
    }

    public void OpenDatePicker()
    {
        // The picker starts at the date picked earlier, otherwise at the session's birth date,
        // otherwise at 18 years before today.
        DateTime dateTime = (newDate == DateTime.MinValue) ? ((!session.BirthDate.HasValue) ? DateTime.Now.AddYears(-18) : session.BirthDate.Value) : newDate;
        DateTime value = NativePicker.DateTimeForDate(dateTime.Year, dateTime.Month, dateTime.Day);
        float width = Screen.width / 2;
        float height = Screen.width / 3;
        // With a width of 1080, width is 540 and height is 360, giving the GUI rect (270, 260,
        // 540, 260) before toScreenRect converts it.
        Rect rect = new Rect((Screen.width - width) / 2, height - 100f, width, height - 100f);

        NativePicker.Instance.ShowDatePicker(toScreenRect(rect),
                                             value,
                                             Constants.DialogCancelButton,
                                             Constants.DialogOkayButton,
                                             OnAddBirthdate,
                                             OnCancelBithDate
                                            );
    }

    private void OnAddBirthdate(long val)
    {
        OnAddBirthdateEnd(val);
    }

    private void OnCancelBithDate()
    {
        OnCancelBithDateEnd();
    }

    private void OnAddBirthdateEnd(long val)
    {
        // Stores the picked date so the next OpenDatePicker starts there. Both the label and the
        // input get dd.MM.yyyy, which SaveForm expects.
        newDate = NativePicker.ConvertToDateTime(val);
        NativePicker.Instance.HidePicker();
        BirthDateLabel.GetComponent<UILabel>().text = newDate.ToString("dd.MM.yyyy");
        BirthDateInput.value = newDate.ToString("dd.MM.yyyy");
        UISprite warningIco = (BirthDateLabel.transform.Find("WarningIcon")).gameObject.GetComponent<UISprite>();
        UISprite background = (BirthDateLabel.transform.Find("Background")).gameObject.GetComponent<UISprite>();
        warningIco.enabled = false;
        background.spriteName = "textfields_anketa_normal";
    }

    private void OnCancelBithDateEnd()
    {
        // Cancelling keeps the old date and only resets the field's sprites.
        UISprite warningIco = BirthDateLabel.transform.Find("WarningIcon").gameObject.GetComponent<UISprite>();
        UISprite background = BirthDateLabel.transform.Find("Background").gameObject.GetComponent<UISprite>();
        warningIco.enabled = false;
        background.spriteName = "textfields_anketa_good";
    }
    


    public void ShowPhonePopup()
    {
        // The prompt is prefilled with the current phone text and shows this mask as its hint.
        string hint = "(xxx) xxx-xxxx";
        NativeDialogs.Instance.ShowPromptMessageBox(string.Empty,
                                                    Constants.NativeInputPhoneHeader,
                                                    PhoneInput.value,
                                                    new[] {
                                                        Constants.DialogOkayButton,
                                                        Constants.DialogCancelButton
                                                    },
                                                    false,
                                                    OnAddPhoneAction,
                                                    hint,
                                                    true,
                                                    true,
                                                    0);
    }

    private void OnAddPhoneAction(string value, string button)
    {
        OnAddPhoneActionEnd(value, button);
    }

    private void OnAddPhoneActionEnd(string value, string button)
    {
        UISprite warningIco = PhoneLabel.transform.Find("WarningIcon").gameObject.GetComponent<UISprite>();
        UISprite background = PhoneLabel.transform.Find("Background").gameObject.GetComponent<UISprite>();
        string key = PhoneLabel.transform.Find("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
        string fieldLabel = Localization.Get(key);
        // OK with an empty value marks the field bad and reopens the prompt. When
        // StringUtil.FormatMobile returns null, the label is cleared and the prompt reopens. Only
        // a non-null result is written to the label and input. Cancel just resets the sprites.
        if (button.Equals(Constants.DialogOkayButton))
        {
            if (string.IsNullOrEmpty(value))
            {
                warningIco.enabled = true;
                warningIco.spriteName = "edit_check_1";
                background.spriteName = "textfields_anketa_bad";
                PhoneUtils.ShowToast(string.Format(Constants.FieldError, fieldLabel), true);
                ShowPhonePopup();
                return;
            }

            string formatPhone = StringUtil.FormatMobile(value);
            if (formatPhone != null)
            {
                warningIco.enabled = false;
                background.spriteName = "textfields_anketa_normal";
                PhoneLabel.GetComponent<UILabel>().text = formatPhone;
                PhoneInput.value = formatPhone;
            }
            else
            {
                PhoneUtils.ShowToast(Constants.PhoneFieldError, true);
                PhoneLabel.GetComponent<UILabel>().text = string.Empty;
                ShowPhonePopup();
            }
        }
        else
        {
            warningIco.enabled = false;
            background.spriteName = "textfields_anketa_good";
        }
    }

    public void ShowEmailPopup()
    {
        // Registration is offered only when no email is shown yet. EVENT_EMAIL_REGISTERED later
        // fills the label through CutEmail.
        if(string.IsNullOrEmpty(EmailLabel.text.Trim()))
        {
            EventMessenger.AddListener<string>(EventMessenger.EVENT_EMAIL_REGISTERED, CutEmail);
            session.RegistrationPopupType = RegistrationType.Settings;
            PopupManager.Open("RegistrationPopup");
        }
    }

    public void ShowZipcodePopup()
    {
        // The prompt is prefilled with the current zip code.
        NativeDialogs.Instance.ShowPromptMessageBox(string.Empty,
                                                    Constants.NativeInputZipcodeHeader,
                                                    PostindexInput.value,
                                                    new string[] {
                                                        Constants.DialogOkayButton,
                                                        Constants.DialogCancelButton
                                                    },
                                                    false,
                                                    OnAddZipcodeAction,
                                                    string.Empty,
                                                    false,
                                                    true,
                                                    0
                                                   );
    }

    private void OnAddZipcodeAction(string value, string button)
    {
        OnAddZipcodeActionEnd(value, button);
    }

    private void OnAddZipcodeActionEnd(string value, string button)
    {
        UISprite background = PostindexLabel.transform.Find("Background").gameObject.GetComponent<UISprite>();
        // An invalid zip code empties both the input and the label and shows a toast, while the
        // background keeps its current sprite. A valid one is copied to both.
        if (button.Equals(Constants.DialogOkayButton))
        {
            if (!IsValidZipCode(value))
            {
                PostindexInput.value = string.Empty;
                PostindexLabel.GetComponent<UILabel>().text = string.Empty;
                PhoneUtils.ShowToast(Constants.PostindexFieldError, true);
            }
            else
            {
                PostindexLabel.GetComponent<UILabel>().text = value;
                PostindexInput.value = value;
                background.spriteName = "textfields_anketa_normal";
            }
        }
        else
        {
            background.spriteName = "textfields_anketa_good";
        }
    }

    private void CheckZipCode()
    {
        // Only a non-empty zip code is checked. It is passed with the OK button so the validation
        // branch runs.
        if (!string.IsNullOrEmpty(PostindexInput.value))
        {
            OnAddZipcodeActionEnd(PostindexInput.value, Constants.DialogOkayButton);
        }
    }

    private bool IsValidZipCode(string value)
    {
        // Allows 1 to 20 characters from \d, \w, hyphen and space. "12345" and "SW1A 1AA" match,
        // while "" and "123#4" fail.
        return Regex.IsMatch(value, "^[\\d\\w\\-\\ ]{1,20}$");
    }

    private void SetCountryPhoneCode(string countryName)
    {
        // The phone code label is optional. The code is looked up by country name.
        if (PhoneCodeInput != null)
        {
            PhoneCodeInput.text = session.GetCountryPhoneCode(countryName);
        }
    }

    private string GetCountryName()
    {
        // Prefers the country shown in CountryLabel and otherwise uses the session's default.
        return !string.IsNullOrEmpty(CountryLabel.GetComponent<UILabel>().text) ? CountryLabel.GetComponent<UILabel>().text : session.GetDefaultCountry();
    }

    public void OnInputPopup(GameObject input)
    {
        activeControl = input;
        // The dialog title is the localized text of the field's HiddenInputLabel key. The prompt
        // is prefilled with the field's current label text.
        string key = activeControl.transform.Find("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
        string fieldLabel = Localization.Get(key);
        NativeDialogs.Instance.ShowPromptMessageBox(string.Empty, fieldLabel, activeControl.GetComponent<UILabel>().text,
                                                    new[] {
                                                        Constants.DialogOkayButton,
                                                        Constants.DialogCancelButton
                                                    },
                                                    false,
                                                    OnInputOK,
                                                    string.Empty,
                                                    false,
                                                    true,
                                                    0
                                                   );
    }

    private void OnInputOK(string value, string button)
    {
        // Both callbacks trim before validating, so stored values never keep outer whitespace.
        value = value.Trim();
        OnInputOKEnd(value, button);
    }

    private void OnInputOKEnd(string value, string button)
    {
        if (button.Equals(Constants.DialogOkayButton))
        {
            // For fields whose object name contains "Name", the pattern is anchored only at the
            // start, so the match must equal the whole value. "Anna" passes, but "Anna-Maria"
            // matches only "Anna" and fails. An empty value passes, because a failed match's Value
            // is empty too.
            if (activeControl.name.Contains("Name"))
            {
                Match match = Regex.Match(value, "^([а-яёa-z]{1,})", RegexOptions.IgnoreCase);
                if (!match.Value.Equals(value))
                {
                    SetFieldInvald(activeControl, Constants.FieldFillError);
                    return;
                }
            }

            // SetFielfValid writes the value into the parent UIInput that SaveForm reads. The line
            // below updates the visible label.
            SetFielfValid(activeControl, value);
            activeControl.GetComponent<UILabel>().text = value;
        }
        else
        {
            // Cancel leaves the value unchanged and only resets the sprites.
            SetFieldNormal(activeControl);
        }
    }

    public void OnInputPopupWithCheck(GameObject input)
    {
        activeControl = input;

        // Same as OnInputPopup, but the callback rejects empty values.
        string key = activeControl.transform.Find("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
        string fieldLabel = Localization.Get(key);
        NativeDialogs.Instance.ShowPromptMessageBox(string.Empty, fieldLabel, activeControl.GetComponent<UILabel>().text,
                new[] {
                    Constants.DialogOkayButton,
                    Constants.DialogCancelButton
                },
                false,
                OnInputOKCheck,
                string.Empty,
                false,
                true,
                0
               );
    }

    private void OnInputOKCheck(string value, string button)
    {
        value = value.Trim();
        OnInputOKCheckEnd(value, button);
    }

    private void OnInputOKCheckEnd(string value, string button)
    {
        if (button.Equals(Constants.DialogOkayButton))
        {
            // An empty value marks the field bad and reopens the same prompt.
            if (string.IsNullOrEmpty(value.Trim()))
            {
                SetFieldInvald(activeControl, Constants.FieldError);
                OnInputPopupWithCheck(activeControl);
                return;
            }
            // "Name" is tested before "City". City values may contain letters, whitespace, hyphens
            // and digits, and must consist entirely of them.
            if (activeControl.name.Contains("Name"))
            {
                Match match = Regex.Match(value, "^([а-яёa-z]{1,})", RegexOptions.IgnoreCase);
                if (!match.Value.Equals(value))
                {
                    SetFieldInvald(activeControl, Constants.FieldFillError);
                    return;
                }
            }
            else if (activeControl.name.Contains("City"))
            {
                Match cityMatch = Regex.Match(value, "^([а-яёa-z\\s\\-0-9]{1,})", RegexOptions.IgnoreCase);
                if (!cityMatch.Value.Equals(value))
                {
                    SetFieldInvald(activeControl, Constants.FieldFillError);
                    return;
                }
            }

            SetFielfValid(activeControl, value);
            activeControl.GetComponent<UILabel>().text = value;
        }
        else
        {
            SetFieldNormal(activeControl);
        }
    }

    /// <summary>
    /// Reads the UIInput from the control's parent and the two sprites from its children. The field
    /// label comes from activeControl's HiddenInputLabel, and every caller passes activeControl.
    /// </summary>
    private void GetAdditionalControls(GameObject control, out UIInput parentInput, out UISprite warningIco, out UISprite background, out string fieldLabel)
    {
        parentInput = control.transform.parent.gameObject.GetComponent<UIInput>();
        warningIco = control.transform.Find("WarningIcon").gameObject.GetComponent<UISprite>();
        background = control.transform.Find("Background").gameObject.GetComponent<UISprite>();
        string localizedKey = activeControl.transform.Find("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
        fieldLabel = Localization.Get(localizedKey);
    }

    private void SetFielfValid(GameObject control, string value)
    {
        GetAdditionalControls(control, out UIInput parentInput, out UISprite warningIco, out UISprite background, out string fieldLabel);
        warningIco.enabled = false;
        background.spriteName = "textfields_anketa_normal";
        // The parent UIInput is where SaveForm reads the value.
        parentInput.value = value;
    }

    private void SetFieldInvald(GameObject control, string errorText)
    {
        GetAdditionalControls(control, out UIInput parentInput, out UISprite warningIco, out UISprite background, out string fieldLabel);
        warningIco.enabled = true;
        warningIco.spriteName = "edit_check_1";
        background.spriteName = "textfields_anketa_bad";
        // errorText is used as a format string with the field label as {0}.
        PhoneUtils.ShowToast(string.Format(errorText, fieldLabel), true);
    }

    private void SetFieldNormal(GameObject control)
    {
        GetAdditionalControls(control, out UIInput parentInput, out UISprite warningIco, out UISprite background, out string fieldLabel);
        warningIco.enabled = false;
        background.spriteName = "textfields_anketa_good";
    }

    public void NextPage()
    {
        // Each pager method changes the page only when the index actually moves, keeping it within
        // 0 to lastPageIndex.
        if (currentPageIndex < lastPageIndex)
        {
            currentPageIndex++;
            SetActivePage(currentPageIndex);
        }
    }
    
    public void PreviousPage()
    {
        if (currentPageIndex > 0)
        {
            currentPageIndex--;
            SetActivePage(currentPageIndex);
        }
    }

    public void FirstPage()
    {
        if (currentPageIndex != 0)
        {
            currentPageIndex = 0;
            SetActivePage(currentPageIndex);
        }
    }
    
    public void LastPage()
    {
        if (currentPageIndex != lastPageIndex)
        {
            currentPageIndex = lastPageIndex;
            SetActivePage(currentPageIndex);
        }
    }

    private void SetActivePage(int pageIndex = 0)
    {
        // The scroll position is reset first. Then the page found active is hidden and the
        // requested page is shown, and the counter shows the 1-based number.
        ScrollView.ResetPosition();
        EULAPages[GetActivePageIndex()].gameObject.SetActive(false);
        EULAPages[pageIndex].gameObject.SetActive(true);
        CurrentPageLabel.text = (pageIndex + 1).ToString();
    }

    private int GetActivePageIndex()
    {
        // Returns the index of the first active page, or 0 when none is active.
        int result = 0;
        foreach (GameObject page in EULAPages)
        {
            if (page.activeSelf)
            {
                result = EULAPages.IndexOf(page);
                break;
            }
        }
        return result;
    }
    public void SetCountryPhoneCodeUnity()
    {
    }

    public void CopyLogin(UILabel label)
    {
        if (label != null &&
            !string.IsNullOrEmpty(label.text))
        {
            // Copies the second space-separated word of the label, so "Login: user1" copies
            // "user1".
            string[] splitLabels = label.text.Split(' ');
            UniPasteBoard.SetClipBoardString(splitLabels[1]);
            PhoneUtils.ShowToast(Constants.CopyLoginToast, true);
        }
    }
}
