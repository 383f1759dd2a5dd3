/*
 * Drives one slot tile in the carousel: it scales the tile between a small preview size and a
 * larger centred size, shows the buttons that fit the slot's state, and runs the download.
 * SlotsList calls OnRefresh with the centred index, which picks the target scale, restarts the
 * scaling coroutine and refreshes the buttons. Once the scale settles, UpdateEventTriggers binds
 * the tile's click to play or download. A download disables the collider and sets isDownloading
 * until a session callback resets the progress bar and re-enables it. Play sets the server mode,
 * then loads game state before opening the slot menu.
 */
using System;
using System.IO;
using System.Collections;
using Server;
using Server.http;
using Server.http.impl;
using Server.Response;
using Server.Request;
using UnityEngine;
using BestHTTP;
using DalveRa;

public class SlotItemActions : BaseController
{
    public UI2DSprite Icon;
    public GameObject ProgressBar;
    public GameObject DownloadButton;
    public GameObject UpdateButton;
    public GameObject PlayButton;
    public GameObject DemoButton;
    public GameObject Soon;
    public GameObject NewSlot;
    public BoxCollider SlotCollider;

    /// <summary>
    /// Scale for tiles that are not centred; normal is for the centred tile, and target holds
    /// whichever of the two the tile is heading to.
    /// </summary>
    public Vector3 preview = new Vector3(0.7f, 0.7f, 0.7f);
    public Vector3 normal = new Vector3(1.1f, 1.1f, 1.1f);
	Vector3 target = new Vector3(0.7f, 0.7f, 0.7f);

    [HideInInspector]
    public SlotInfo SlotInfo;
    private bool initialized;
    /// <summary>
    /// True from BeginDownload until ResetProgressBar; while set, no action buttons are shown.
    /// </summary>
    private bool isDownloading;

	private int activeSlotIndex;

    public UIEventTrigger trigger;
	private SlotItemCenterOnClick CenterOnClick;
    private ProgressBar ProgressBarController;

	private UIWidget widget;
	private UIWidget iconWidget;

    public AudioController audioController;

    void Start()
    {
        initialized = false;
        this.widget = this.gameObject.GetComponent<UIWidget>();
        if (Icon != null)
        {
            this.iconWidget = Icon.GetComponent<UIWidget>();
            if (this.widget != null && this.iconWidget != null)
            {
                // The tile's widget is made 10 units larger than the icon in each dimension, e.g.
                // a 200x150 icon gives a 210x160 widget.
                this.widget.width = this.iconWidget.width + 10;
                this.widget.height = this.iconWidget.height + 10;
            }
        }

		this.CenterOnClick = this.gameObject.GetComponent<SlotItemCenterOnClick>();

		if (Icon != null)
        {
            // The sprite is loaded from Resources under cache/ plus the slot id; a missing
            // resource leaves the sprite null.
            Icon.sprite2D = (Sprite)Resources.Load(string.Format("cache/{0}", SlotInfo.Id), typeof(Sprite));
			StartCoroutine(UpdateIcon());
        }
        else
        {
            LogUtil.D(this, "Error load slot icon for => " + SlotInfo.Id);
        }

		if (this.ProgressBarController == null)
        {
			this.ProgressBarController = this.ProgressBar.GetComponent<ProgressBar>();
        }

        if (this.Icon != null)
        {
            this.Icon.MakePixelPerfect();
            // The icon itself starts at the centred scale, while the tile's own transform is
            // scaled toward target in UpdateIcon.
            this.Icon.transform.localScale = this.normal;
        }

		UICenterOnChild centerOnChild = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		if (centerOnChild != null)
		{
			// onCenter is assigned rather than added, so the last tile to start owns the handler.
			// That works for every tile because OnCenter reads only the centred object passed in.
			centerOnChild.onCenter = this.OnCenter;
		}
	}

    private void OnCenter(GameObject centeredObject)
    {
        SlotItemCenterOnClick centerOnClick = centeredObject.GetComponent<SlotItemCenterOnClick>();
        if (centerOnClick != null)
        {
            // SlotsList listens for this event to record the new position.
            EventMessenger.Broadcast(EventMessenger.EVENT_SLOT_CENTERED, centerOnClick.ItemIndex);
        }
    }

	IEnumerator UpdateIcon()
	{
        // CenterOnClick sits on this same game object, so both transforms are one. Each step moves
        // the scale a fraction of the way to target: with a fixedDeltaTime of 0.02 the factor is
        // 0.4, so going from 0.7 toward 1.1 the first step gives 0.86. The loop relies on Unity's
        // approximate Vector3 comparison to end.
        while (this.CenterOnClick.transform.localScale != this.target)
        {
            yield return new WaitForSeconds(0.01f);

            this.CenterOnClick.transform.localScale = Vector3.Lerp(this.transform.localScale, this.target, 20f * Time.fixedDeltaTime);

            if (!Icon.enabled)
            {
                Icon.enabled = true;
            }
        }

        // Click handlers change only after the scale settles, so a tile still animating keeps its
        // previous binding.
        UpdateEventTriggers();
	}

    void UpdateEventTriggers()
    {
        // Only the centred tile reacts to clicks: a downloaded slot starts real play and an
        // undownloaded one starts a download. The other handler is removed so one click never does
        // both, and tiles that are not centred lose both handlers.
        if (this.target == this.normal)
        {
            audioController.SoundVolume = 0;
            if (session.IsSlotDownloaded(SlotInfo.Id))
            {
                EventDelegate.Add(trigger.onClick, new EventDelegate.Callback(PlayReal));
                EventDelegate.Remove(trigger.onClick, new EventDelegate.Callback(DownloadSlot));
            }
            else
            {
                EventDelegate.Add(trigger.onClick, new EventDelegate.Callback(DownloadSlot));
                EventDelegate.Remove(trigger.onClick, new EventDelegate.Callback(PlayReal));
            }
        }
        else
        {
            EventDelegate.Remove(trigger.onClick, new EventDelegate.Callback(PlayReal));
            EventDelegate.Remove(trigger.onClick, new EventDelegate.Callback(DownloadSlot));
            audioController.SoundVolume = 1f;
        }
    }

	public void OnRefresh(int slotIndex, bool needCentered = true)
    {
		activeSlotIndex = slotIndex;
		if (this.CenterOnClick != null)
        {
			// The matching tile grows to normal and may be re-centred; SlotsList passes false for
			// needCentered when scrolling has already centred the tile.
			if (slotIndex == this.CenterOnClick.ItemIndex)
            {
                if (needCentered)
                {
                    CenterOnClick.DoCenter();
                }
                this.target = this.normal;
            }
            else
            {
				this.target = this.preview;
            }
        }

        // Nothing is refreshed when the tile is already at its target scale, so buttons update
        // only on a change of size.
        if (transform.localScale != this.target)
        {
			StartCoroutine(UpdateIcon());

            RefreshSlotItem();
        }
	}

	public void RefreshSlotItem()
    {
		// isEnable is true only for the tile at the centred index.
		bool isEnable = activeSlotIndex == this.CenterOnClick.ItemIndex;
        bool isDownloaded = session.IsSlotDownloaded(SlotInfo.Id);
        bool isUpdateAvailable = SlotInfo.UpdateSlot;

        // Slot available for download or update
		bool needDownloadOrUpdate = !isDownloaded || isUpdateAvailable;

        // Play and demo buttons share one state: both show only for the centred tile whose slot is
        // downloaded, has no pending update and is not downloading.
        bool isPlayAvailable = isEnable && !needDownloadOrUpdate && !isDownloading;
		if (PlayButton.activeSelf != isPlayAvailable)
		{
			PlayButton.SetActive(isPlayAvailable);
			DemoButton.SetActive(isPlayAvailable);
		}

		// Once initialized, an off-screen tile that is not downloading updates only its download
		// button and skips colour, the update button and the badges.
		if (Icon != null && !Icon.isVisible && initialized && !isDownloading)
		{
			DownloadButton.SetActive(!isDownloaded && !SlotInfo.ComingSoon);
			return;
		}

        Color32 color = needDownloadOrUpdate ? Constants.DisabledSlotGray : Constants.White;
        if(Icon != null && Icon.color != color)
        {
            Icon.color = color;
        }

		// Example: a centred, downloaded slot with UpdateSlot set and no download running gets a
		// grey icon, no download button and a visible update button.
		bool isDownloadAvailable = isEnable && !isDownloaded && !SlotInfo.ComingSoon && !isDownloading;
		if (DownloadButton.activeSelf != isDownloadAvailable)
		{
			DownloadButton.SetActive(isDownloadAvailable);
		}

		bool isUpdateButtonAvailable = isEnable && isDownloaded && SlotInfo.UpdateSlot && !isDownloading;
		if (UpdateButton.activeSelf != isUpdateButtonAvailable)
		{
			UpdateButton.SetActive(isUpdateButtonAvailable);
		}

		// The coming-soon and new badges are updated only when neither the download nor the update
		// button is showing; otherwise they keep their last state.
		bool isNothingAvailable = !DownloadButton.activeSelf && !UpdateButton.activeSelf;
		if (isNothingAvailable)
		{
			if (Soon.activeSelf != SlotInfo.ComingSoon)
				Soon.SetActive(SlotInfo.ComingSoon);

			if (NewSlot.activeSelf != SlotInfo.NewSlot)
				NewSlot.SetActive(SlotInfo.NewSlot);
		}

		if(!initialized)
		{
			initialized = true;
		}
	}

    public void UpdateSlot()
    {
        // The collider stays disabled for the whole download so the tile can't be clicked again;
        // each completion callback turns it back on.
        SlotCollider.enabled = false;
        UpdateButton.SetActive(false);
        BeginDownload();
    }

    public void DownloadSlot()
	{
        SlotCollider.enabled = false;
		DownloadButton.SetActive(false);
        BeginDownload();
    }

    private void BeginDownload()
    {
        LogUtil.D("loading slot " + SlotInfo.URL);

        this.ProgressBar.SetActive(true);

        // This refresh runs before isDownloading is set, so the two buttons are then hidden
        // directly.
        RefreshSlotItem();

        DownloadButton.SetActive(false);
        UpdateButton.SetActive(false);
        isDownloading = true;

        // The finish, error, exception and timeout callbacks each reset the progress bar and
        // re-enable the collider; progress reports update the bar in between.
        session.DownloadSlots(SlotInfo,
                              OnSlotFinishedDownload,
                              OnSlotErrorDownload,
                              OnErrorListener,
                              OnConnectionTimedOut,
                              OnSlotProgressDownload
                             );
    }

    private void OnSlotFinishedDownload(IHttpResponse response, string url)
    {
        var data = response.GetBodyAsBinary();

		if (data != null)
		{
			// Get file name from URL string
			string fileName = url.Substring(url.LastIndexOf("/") + 1);

			string downloadPath = PhoneUtils.GetPhoneDocumentsPath() + "/"+ fileName;
			// FileMode.Create overwrites any earlier file of the same name, so an update replaces
			// the old download.
			FileStream fs = new FileStream(downloadPath, FileMode.Create);
			fs.Write(data,0,data.Length);
			fs.Close();

			// Save current slot version
            session.UpdateSlotVersion(SlotInfo.Id);

            session.SetSlotDownloadedState(SlotInfo.Id, true);

            // Clearing UpdateSlot lets Play and the play buttons treat the slot as current.
            this.SlotInfo.UpdateSlot = false;
		}
		else
		{
            // A null body counts as a failed download, and the slot is marked not downloaded.
            session.SetSlotDownloadedState(SlotInfo.Id, false);
			PhoneUtils.ShowToast(Constants.ErrorDownloadingSlots);
			LogUtil.D(string.Format("Error load slot by url [{0}]", url));
        }

		ResetProgressBar();
		RefreshSlotItem();

        UpdateEventTriggers();
        SlotCollider.enabled = true;
	}

    private void OnSlotProgressDownload(HTTPRequest originalRequest, long downloaded, long downloadLength)
    {
        // Example: 512 of 2048 bytes gives 25. A zero downloadLength yields infinity or NaN from
        // the float division.
        float percent = (float)downloaded / downloadLength * 100f;

        LogUtil.D("===>>>  Downloading progress: " + percent.ToString("F2") + "%");

        this.ProgressBarController.MaxValue = 100f;
        this.ProgressBarController.UpdateValue(percent);
    }

    private void OnSlotErrorDownload(ErrorData errorData)
    {
        PhoneUtils.ShowToast(Constants.ErrorDownloadingSlots);
	    ResetProgressBar();
        RefreshSlotItem();
        UpdateEventTriggers();

        session.SetSlotDownloadedState(SlotInfo.Id, false);
        SlotCollider.enabled = true;
    }

    private void OnErrorListener(Exception e)
    {
        LogUtil.E(this, e.Message);
        NetworkError();
    }

    private void OnConnectionTimedOut()
    {
        NetworkError();
    }

    /// <summary>
    /// Shared by the exception and timeout paths: it opens the real or demo lost-connection popup,
    /// then restores the tile as the other callbacks do.
    /// </summary>
    private void NetworkError()
    {
        string popupName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";
        PopupManager.Open(popupName);

        ResetProgressBar();
        RefreshSlotItem();
        UpdateEventTriggers();
        SlotCollider.enabled = true;
    }

    private void ShowInstallErrorDialog(long notEnoughSize)
    {
        long extraBytes = 300 * 1024;
        double needMb = (notEnoughSize + extraBytes)/1024d/1024d;
        string msg = String.Format(Constants.InstallError, needMb);

        NativeDialogs.Instance.ShowMessageBox(String.Empty, msg, new string[] { Constants.CloseBtn}, false, (action) =>
            {
                return;
            }
        );
        
        UpdateEventTriggers();
        SlotCollider.enabled = true;
    }

    public void PlayReal()
    {
        Play(false);
    }
    public void PlayFun()
    {
        Play(true);
    }
    private void Play(bool isFun)
    {
        // Play does nothing unless the slot is downloaded and has no pending update.
        if (session.IsSlotDownloaded(SlotInfo.Id) && !SlotInfo.UpdateSlot)
        {
            GamePrefs.Add("selectedSlot", this.SlotInfo.Id);
            // The index is stored so SlotsList can reopen the list at this tile.
            GamePrefs.Add("selectedSlotIndex", this.CenterOnClick != null ? this.CenterOnClick.ItemIndex : 0);

            LogUtil.D(this, String.Format("Starting game [Id: {0}, name: {1}, minLevel: {2}]", SlotInfo.Id, SlotInfo.Name, SlotInfo.MinLevel));

            // The system popup covers both server calls; each error path closes it and shows a
            // server error toast.
            PopupManager.OpenSystemPopup();

            ServerHelper.SendRequest(new SetModeRequest(isFun), () =>
            {
                // The session mode is switched only after the server accepts the mode request.
                session.IsFun = isFun;
                GetStateAndLoadGame();
            },
            (error) => {
                PopupManager.CloseSystemPopup();
                PhoneUtils.ShowToast(Constants.ServerError);
            });
        }
    }

    private void GetStateAndLoadGame()
    {
        ServerHelper.SetGameState(SlotInfo.Id, (response) =>
        {
            // Bet settings from the game state are copied into the session before the slot menu
            // opens.
            session.LifeBet = response.Settings.Bet4life;
            session.MaxBet = response.Settings.MaxBet;
            session.RemoteDefaultBet = response.Settings.DefaultBet;
            session.RemoteBets = response.Settings.Bets;

            OpenSlotMenu();
        }, (error) =>
        {
            PopupManager.CloseSystemPopup();
            PhoneUtils.ShowToast(Constants.ServerError);
        });
    }

    private void ResetProgressBar()
    {
        // Clearing isDownloading here is what lets the next RefreshSlotItem show action buttons
        // again.
        isDownloading = false;
        if (this.ProgressBar != null)
        {
            this.ProgressBar.SetActive(false);
        }
        if (this.ProgressBarController != null)
        {
            this.ProgressBarController.Reset();
        }
    }
}
