/*
 * Sends requests to the game server and copies each response into the shared SessionData instance
 * (`session`) and the static GameState objects, reporting back through caller-supplied callbacks.
 * Every server call goes through one of three senders at the end of the class. They check the
 * network, deserialize a JsonDataResponse wrapper and pass its Data on, or pass an ErrorData to
 * the error callback. Some calls chain: LoadUserData runs GetUserData, then GetUserInfo, which may
 * run LoadBonusProperty and then GetBonuses. Game calls update TotalWinScore, TempUserBalance and
 * free or bonus game state. In offline mode they use local data, delivered later through a
 * coroutine on TopBarDemo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Server;
using Server.Request;
using Server.Request.Game;
using Server.Response;
using Server.Response.Game;
using Server.Response.Game.Fruit;
using Server.Response.User;
using Server.Response.Cashier;
using Server.http.impl;
using Slots.Scripts;
using Slots.Scripts.Common;
using Slots.Server;
using DalveRa;
using UnityEngine;

/**
 * Class provides methods for requests to server
 */
public static class ServerHelper
{
	/// <summary>
	/// Shared Json.NET settings used by every deserialization here: SendRequest&lt;T&gt;,
	/// GameRequest&lt;T&gt; and the bonus config parse in LoadBonusProperty.
	/// </summary>
	public static CustomJsonSerializerSettings jsonSettings = new CustomJsonSerializerSettings ();

	/// <summary>
	/// Status value compared with ErrorData.State in GetFreeGameHandler; when a free spin fails
	/// with this state, the error callback is skipped.
	/// </summary>
	private static short ServerUnavailable = 503;

	/// <summary>
	/// Reference read once when the class is initialized; every handler below reads and writes this
	/// same object.
	/// </summary>
	private static SessionData session = SessionData.Instance;

	/**
	 * Load user data (profile + info)
	 */
	public static void LoadUserData (Action listener = null)
	{
		// The two requests run one after the other: GetUserInfo starts only inside GetUserData's
		// success callback. The listener fires after both, and after any bonus loading GetUserInfo
		// triggers. If either request fails, the listener is never called.
		GetUserData (() => {
			GetUserInfo (() => {
				if (listener != null) {
					listener ();
				}
			});
		});
	}

	// Get user data
	public static void GetUserData (Action listener)
	{
		// The error handler is empty, so on failure the listener is not invoked and a LoadUserData
		// chain stops here.
		SendRequest (
			new UserDataRequest (), 
			(UserData data) => {
				// Fill personal info
				UserPersonalInfo userPersonalInfo = data.PersonalInfo;
				// When PersonalInfo is absent, no session fields change and only the listener
				// runs.
				if (userPersonalInfo != null) {
					session.FillPersonalData (userPersonalInfo);
					// The number is passed through StringUtil.FormatMobile before it is stored,
					// the same treatment GetUserInfo gives to profile numbers.
					session.AddMobile (StringUtil.FormatMobile (userPersonalInfo.Mobile));
				}

				listener ();
			}
            , (ErrorData error) => {
            });
	}

	// Get user info
	public static void GetUserInfo (Action listener)
	{
		SendRequest (new UserInfoRequest (), (UserInfoData data) => {
			session.UserData = data;
			// The code is uppercased before comparing, so "usd" becomes "USD" and sets IsUSD to
			// true, while "EUR" leaves it false.
			string currencyCode = data.Account.Currency.Code.ToUpper ();
			session.IsUSD = !string.IsNullOrEmpty (currencyCode) && currencyCode.Equals ("USD");
			// Every number in MobileList is added, and then the profile's main Mobile is added as
			// well.
			foreach (var mobile in session.UserData.Profile.UserContact.MobileList) {
				session.AddMobile (StringUtil.FormatMobile (mobile));
			}
			session.AddMobile (StringUtil.FormatMobile (session.UserData.Profile.UserContact.Mobile));


			// Bonus config is downloaded only while session.Bonuses is null or empty.
			// LoadBonusProperty then reaches the listener through GetBonuses. If the config body
			// was empty, Bonuses stays an empty dictionary, so the next GetUserInfo downloads it
			// again.
			if (session.Bonuses == null || session.Bonuses.Count == 0)
				LoadBonusProperty (listener);
			else
				listener ();

		}, (ErrorData error) => {
			// Failure is only logged; the listener is not called.
			LogUtil.E (error.ToString ());
		});
	}

	//Get user bonuses
	public static void GetBonuses (Action listener = null)
	{
		// On success, the bonus data is stored and notifications are scheduled. The available
		// bonuses on session.UserBonuses are then sorted in place by ref, and the user id is
		// tagged.
		SendRequest (new BonusRequest (), (BonusData data) => {
			var bonusDataHelper = BonusDataHelper.Instance;
			var notificationCenter = NotificationCenter.Instance;
			session.UserBonuses = data;
			bonusDataHelper.AvailableBonusList = data.AvailableBonuses;
			notificationCenter.ScheduleNotification (false);
			bonusDataHelper.SortAvailableBonuses (ref session.UserBonuses.AvailableBonuses);
			// Reads session.UserData.Id. In the LoadUserData chain, GetUserInfo has set this
			// before GetBonuses runs.
			Slots.Scripts.Common.OneSignalManager.Instance.SetCustomTag ("user_id", session.UserData.Id.ToString ());
			// When the user has notifications turned off, the notifications just scheduled above
			// are removed again.
			if (!session.IsShowNotification) {
				notificationCenter.RemoveAllNotification ();
			}

			if (listener != null) {
				listener ();
			}
		},  (ErrorData error) => {
			// The listener also runs on failure, so a chain started by LoadBonusProperty or
			// LoadUserData always completes.
			if (listener != null) {
				listener ();
			}
		});
	}

	// Get user balance
	public static void GetBalance (Action listener = null)
	{
		SendRequest (new BalanceRequest (), (BalanceData data) => {
			// Only the Account part of UserData is replaced; on failure nothing changes and the
			// listener is not called.
			session.UserData.Account = data.Account;
			if (listener != null) {
				listener ();
			}
		},  (ErrorData error) => {
		});
	}

	// Save user data
	public static void SaveUserData (Action listener, Action<ErrorData> errorListener = null)
	{
		// Builds the request from current session fields. BirthDate is nullable and must have a
		// value, because .Value throws otherwise. It is sent as yyyy-MM-dd; for example, 5 March
		// 1990 becomes "1990-03-05".
		var request = new SetUserDataRequest {
			LastName = session.LastName,
			FirstName = session.FirstName,
			MiddleName = session.MiddleName,
			Sex = session.Sex.ToString (),
			BirthDate = session.BirthDate.Value.ToString ("yyyy-MM-dd"),
			Country = session.Country,
			City = session.City,
			Address = session.Address,
			ZipCode = session.ZipCode,
			Mobile = StringUtil.ShortMobile (session.Mobile),
			GoodTime = session.GoodTime
		};

		// When no error listener is given, OnErrorRequest shows a generic server-error toast and
		// closes the system popup.
		SendRequest (request, listener, errorListener == null ? OnErrorRequest : errorListener);
	}

	//Request to change email
	public static void ChangeEmail (string email, Action listener, Action<ErrorData> errorListener)
	{
		// After a successful change, the profile is reloaded so session.UserData.Profile is
		// current before the listener runs. If that reload fails, the listener is never called.
		// errorListener is invoked without a null check, so callers must supply one.
		SendRequest (new ChangeEmailRequest (email), (ChangeEmailResponse data) => {
			GetUserProfile (() => {
				if (listener != null) {
					listener ();
				}
			});
		}, (ErrorData error) => {
			errorListener (error);
		});
	}

	//Request to change trackerId
	public static void ChangeReferrer (string referrer, Action<bool> listener,bool sendTrackId = false)
	{
		// Collapses the outcome to a bool: true on success, false on any error. The listener is
		// invoked unchecked and must not be null.
		SendRequest (new ChangeReferrerRequest (referrer, sendTrackId), () => {
			listener (true);
		}, (ErrorData error) => {
			listener (false);
		});
	}

    //Request to change sub account Id
    public static void ChangeTransactionId(string transactionId, Action<bool> listener)
    {
        // Same success/failure-to-bool pattern as ChangeReferrer.
        SendRequest(new ChangeTransactionIdRequest(transactionId), () => {
            listener(true);
        }, (ErrorData error) => {
            listener(false);
        });
    }

    // Get user profile
    public static void GetUserProfile (Action listener = null)
	{
		// Replaces the Profile on the existing session.UserData object, so UserData must already
		// be loaded; on failure nothing happens.
		SendRequest (new UserProfileRequest (), (UserProfile data) => {
			session.UserData.Profile = data;
			if (listener != null) {
				listener ();
			}
		}, (ErrorData error) => {
		});
	}

	/// <summary>
	/// Replaces the whole cashier settings dictionary. On failure a native message box is shown and
	/// its OK button closes all popups. errorCallback runs straight away, without waiting for the
	/// button.
	/// </summary>
	public static void GetCashierFullSettings (Action callback, Action errorCallback = null)
	{
		SendRequest (new CashierSettingsRequest (), (IDictionary<string, CashierSettingData> data) => {
			session.CashierSettingsDictionary = data;
			if (callback != null) {
				callback ();
			}
		}, (ErrorData error) => {
			NativeDialogs.Instance.ShowMessageBox (Constants.TitleError, string.Empty, new string[] { Constants.DialogOkayButton }, false,
				button => {
					PopupManager.CloseAllPopups ();
				});
			if (errorCallback != null) {
				errorCallback ();
			}
		});
	}

	/// <summary>
	/// Refreshes one entry keyed by SysName, requested in the session currency. The indexer adds or
	/// overwrites, so CashierSettingsDictionary must already exist. On failure the listener is not
	/// called.
	/// </summary>
	public static void GetCashierSettings (string SysName, Action listener)
	{
		var request = new CashierSettingRequest {
			SysName = SysName,
			Currency = SessionData.Instance.Currency
		};
		SendRequest (request, (CashierSettingData data) => {
			session.CashierSettingsDictionary [SysName] = data;
			listener ();
		}, (ErrorData error) => {
		});
	}

	/// <summary>
	/// Sends the same request as GetCashierSettings and also refreshes the cached entry, but
	/// reports LastBillingError. On failure it reports null, which is the same value a successful
	/// response with no billing error would give.
	/// </summary>
	public static void GetLastBillingError (string SysName, Action<string> listener)
	{
		var request = new CashierSettingRequest {
			SysName = SysName,
			Currency = SessionData.Instance.Currency
		};
		SendRequest (request, (CashierSettingData data) => {
			session.CashierSettingsDictionary [SysName] = data;
			listener (data.LastBillingError);
		}, (ErrorData error) => {
			listener (null);
		});
	}

	// Call request to output money
	public static void CashierOut (string methodType, string number, int sum, string currency, Action listener = null)
	{
		// Sum is an int; its unit is whatever the server expects for the given currency.
		var request = new CashierOutRequest {
			MethodType = methodType,
			Number = number,
			Sum = sum,
			Currency = currency
		};

		SendRequest (request, () => {
			// For the "qiwi" and "mk" method types, the destination number is remembered with
			// AddMobile as given, without FormatMobile.
			if (methodType.Equals ("qiwi") || methodType.Equals ("mk"))
				session.AddMobile (number);

			if (listener != null) {
				listener ();
			}
		}, (ErrorData error) => {
			// Errors are shown as a toast and logged; the listener is called only on success.
			if (error != null) {
				PhoneUtils.ShowToast (error.CommonErrDesc.Message, true);
				LogUtil.D ("===>>>" + error.CommonErrDesc.Message);
			}
		});
	}

	// Call request to output money
	public static void CashierOutVisa (string methodType, string number, int sum, string currency, string cardholder, Action listener = null)
	{
		var request = new CashierOutVisaRequest {
			MethodType = methodType,
			Number = number,
			Sum = sum,
			Currency = currency,
			Cardholder = cardholder
		};

		// Unlike CashierOut, no number is stored, and on error the system popup is closed before
		// the toast.
		SendRequest (request, () => {

			if (listener != null) {
				listener ();
			}
		}, (ErrorData error) => {
			if (error != null) {
				PopupManager.CloseSystemPopup ();
				PhoneUtils.ShowToast (error.CommonErrDesc.Message, true);
				LogUtil.D ("===>>>" + error.CommonErrDesc.Message);
			}
		});
	}

	//Request to get full history of payments from cashier
	public static void CashierFullHistory (int page, Action listener)
	{
		// Page size comes from Constants.HistoryOperationsPerPage and OpSysName is empty. The
		// result replaces the session's list, page count and card-deposit count.
		var request = new CashierFullHistoryRequest {
			Page = page,
			PageSize = Constants.HistoryOperationsPerPage,
			OpSysName = string.Empty,
			Currency = session.Currency
		};
		SendRequest (request, (CashierFullHistoryData response) => {
			session.CashierFullList = response.HistoryItems;
			session.HistoryPagesCount = response.PagesCount;
			session.CountCreditCartDeposit = response.GetCountCreditCartDeposit;
			if (listener != null) {
				listener ();
			}
		}, (ErrorData error) => {
			// Falls back to Constants.UnknownServerError when either the ErrorData or its
			// CommonErrDesc is missing. The toast is shown and all popups are closed.
			string errorMessage = (error != null && error.CommonErrDesc != null) ? error.CommonErrDesc.Message : Constants.UnknownServerError;
			PhoneUtils.ShowToast (errorMessage, true);
			PopupManager.CloseAllPopups ();
			LogUtil.D ("===>>>" + errorMessage);
		});
	}

	// Request to get history of payments from cashier
	public static void CashierHistory (int page, string sysName, int perPage, Action<List<CashierHistoryItem>, int> listener)
	{
		// A null or empty sysName is sent as string.Empty; the page size comes from the caller
		// rather than the constant used by CashierFullHistory.
		var request = new CashierHistoryRequest {
			Page = page, PageSize = perPage, OpSysName = string.IsNullOrEmpty (sysName) ? string.Empty : sysName, Currency = session.Currency
		};
		SendRequest (request, (CashierHistoryData response) => {
			if (listener != null) {
				// Nothing is stored in the session; items and the page count (cast to int) go
				// straight to the listener.
				listener (response.HistoryItems, (int)response.PagesCount);
			}
		}, (ErrorData error) => {
			LogUtil.D ("[CashierHistory] error ===>>> " + error.ToString ());
			if (listener != null) {
				// Failure is reported as (null, 0), so callers must handle a null list.
				listener (null, 0);
			}
		});
	}

	//Remove request from history of payments from cashier
	public static void DeleteOutCashier (string id, Action listener)
	{
		// On failure the listener is not called; the error is logged and the system popup is
		// closed.
		var request = new DeleteOutCashierRequest (id);
		SendRequest (request, () => {
			if (listener != null) {
				listener ();
			}
		}, (ErrorData error) => {
			LogUtil.D (">>>>>>>>>>>>>>Handling error");
			LogUtil.D (error != null ? error.ToString () : "error data is null.");
			PopupManager.CloseSystemPopup ();
		});
	}

	/**
	 * Load properties for all bonuses from server config
	 */
	public static void LoadBonusProperty (Action listener)
	{
		// Downloads the bonus description file from Constants.BONUS_INFO_URL. Its items become
		// session.Bonuses, keyed by SysName.
		SlotsServerClient.Instance.DownloadFile (new DownloadFileRequest (Constants.BONUS_INFO_URL),
			(response) => {
				try {
					// The dictionary is replaced before parsing, so earlier entries are dropped
					// even if parsing fails. A duplicate SysName makes Dictionary.Add throw, which
					// the catch below logs; Bonuses is left partly filled and the listener is not
					// called.
					session.Bonuses = new Dictionary<string, BonusItemInfo > ();
					if (!string.IsNullOrEmpty (response?.GetBodyAsText ())) {
						var bonusList = JsonConvert.DeserializeObject<BonusList> (response.GetBodyAsText (), jsonSettings);
						foreach (var item in bonusList.Items) {
							session.Bonuses.Add (item.SysName, new BonusItemInfo (item));
						}

						// The listener is handed to GetBonuses, which calls it whether the bonus
						// request succeeds or fails.
						GetBonuses (listener);
					} else {
						// An empty or missing body leaves Bonuses empty and continues the chain
						// directly.
						listener?.Invoke ();
					}
				} catch (Exception ex) {
					// Any exception is only logged, so the listener does not run in that case.
					LogUtil.E (ex);
				}
			},
			(error) => {
				LogUtil.D (">>>>>>>>>>>>>>Handling error");
				LogUtil.D (error != null ? error.ToString () : "error data is null.");
				// A failed download still invokes the listener, so callers waiting on user info
				// are not blocked.
				listener?.Invoke ();
			}, false);
	}

	/// <summary>
	/// Passes the downloaded bytes to success. If the body has no binary content, only a log line
	/// is written and neither success nor failed is called.
	/// </summary>
	public static void Download (string url, Action<byte[]> success, Action failed)
	{
		LogUtil.D (string.Format ("[ServerHelper] download file by url [{0}]", url));
		var request = new DownloadFileRequest (url);
		SlotsServerClient.Instance.DownloadFile (request,
			(response, finalUrl) => {
				var responseBinary = response.GetBodyAsBinary ();
				if (responseBinary != null) {
					LogUtil.D (string.Format ("[ServerHelper] successful download file by url [{0}]", url));
					if (success != null) {
						success (responseBinary);
					}
				} else {
					LogUtil.D (string.Format ("Error load image by url [{0}]", finalUrl));
				}
			},
			(error) => {
				LogUtil.D (">>>>>>>>>>>>>>Handling error");
				LogUtil.D (error != null ? error.ToString () : "error data is null.");
				if (failed != null) {
					failed ();
				}
			}
		);
	}

	/// <summary>
	/// Saves the downloaded file into Application.temporaryCachePath under the last path segment of
	/// the final URL. File.Create overwrites any existing file with that name.
	/// </summary>
	private static void Download (string url)
	{
		LogUtil.D (string.Format ("[ServerHelper] download file by url [{0}]", url));
		var request = new DownloadFileRequest (url);
		SlotsServerClient.Instance.DownloadFile (request,
			(response, finalUrl) => {
				var responseBinary = response.GetBodyAsBinary ();
				if (responseBinary != null) {
					LogUtil.D (string.Format ("[ServerHelper] successful download file by url [{0}]", url));
					// For a final URL ending in "/img/a.png", the index is just past the last '/',
					// so the file name is "a.png". With no '/', LastIndexOf gives -1, the start is
					// 0, and the whole URL becomes the name.
					var fileNameStart = finalUrl.LastIndexOf ("/") + 1;
					var fileName = finalUrl.Substring (fileNameStart, finalUrl.Length - fileNameStart);
					var filePath = Application.temporaryCachePath + "/" + fileName;
					using (var fileStream = System.IO.File.Create (filePath)) {
						fileStream.Write (responseBinary, 0, responseBinary.Length);
					}
				} else {
					LogUtil.D (string.Format ("Error load image by url [{0}]", finalUrl));
				}
			},
			(error) => {
				LogUtil.D (">>>>>>>>>>>>>>Handling error");
				LogUtil.D (error != null ? error.ToString () : "error data is null.");
			}
		);
	}

	/// <summary>
	/// Thin pass-through that exposes all client delegates, including download progress, to the
	/// caller.
	/// </summary>
	public static void Download (string url, BaseResponseHandler.OnSuccessRequestUrlDelegate onFinishListener, BaseResponseHandler.OnErrorRequestDelegate onErrorRequestListener, BaseResponseHandler.OnErrorDelegate onErrorListener, BaseResponseHandler.OnConnectionTimedOutDelegate onTimeOutListener, BestHTTP.OnDownloadProgressDelegate onProgress)
	{
		var request = new DownloadFileRequest (url);
		SlotsServerClient.Instance.DownloadFile (request, onFinishListener, onErrorRequestListener, onErrorListener, onTimeOutListener, onProgress);
	}

	//Call request to send support message
	public static void SendSupportRequest (string name, string email, string subject, string text, Action success, Action error)
	{
		// Both success and error are invoked without null checks, so callers must pass both.
		var request = new SendSupportMessageRequest {
			Name = name,
			Email = email,
			Subject = subject,
			Text = text
		};
		SendRequest (request, () => {
			success ();
		}, (ErrorData errorData) => {
			LogUtil.D (errorData != null ? errorData.ToString () : "error data is null.");
			error ();
		});
	}

	//Request to get support settings
	public static void GetSupportSettings (Action listener = null)
	{
		// Stores the support subjects list; on failure nothing changes and the listener is not
		// called.
		SendRequest (new SupportSettingsRequest (), (SupportSettingsResponse data) => {
			session.SubjectsList = data.Subjects;
			if (listener != null) {
				listener ();
			}
		}, (ErrorData error) => {
		});
	}
	//======================================OTHER======================================
	
	/**
     * Change demo balance 
     */
	public static void UpdateFunBalance (int amount, Action<bool> success = null)
	{
		// After the demo balance changes, GetUserInfo reloads the account. Popups are closed and
		// success(true) fires only once that reload succeeds; a failed reload never reports back.
		// A failed balance change shows a toast, closes the system popup and reports false.
		SendRequest (new FunBalanceRequest (amount), () => {
			GetUserInfo (() => {
				PopupManager.CloseAllPopups ();
				if (success != null) {
					success (true);
				}
			});
		},  (ErrorData errorData) => {
			PhoneUtils.ShowToast (Constants.ServerError, true);
			PopupManager.CloseSystemPopup ();
			if (success != null) {
				success (false);
			}
		});
	}
	
	/**
     * Request to get load game state
     */
	public static void SetGameState (string slotName, Action<SlotStateResponse> callback, Action<ErrorData> errorCallback)
	{
		// Despite the name, this only sends a StateRequest for the slot and forwards the response
		// or error; no state is stored here.
		var request = new StateRequest (slotName);
		SendRequest (request, (SlotStateResponse response) => {
			if (callback != null) {
				callback (response);
			}
		}, (ErrorData error) => {
			if (errorCallback != null) {
				errorCallback (error);
			}
		});
	}

	/**
	 * Spin request
	 */
	public static void Spin (Action<SpinResponse> callback, Action<ErrorData> errorCallback)
	{
		// The request is built even in offline mode because its Lines value selects the offline
		// spin data.
		var request = new SpinRequest { };

		// Offline, canned data from OfflineModeStorage is processed after WaitAndInvoke with a
		// delay argument of 1. Online, the raw response body is kept in LastResponse before
		// processing.
		if (session.IsOfflineMode) {
			var response = OfflineModeStorage.GetSpinData (GameState.CurrentGame.FiveCardDouble, request.Lines);
			TopBarDemo.Instance.StartCoroutine (WaitAndInvokeAction.Instance.WaitAndInvoke (() => {
				ProcessSpinResponse (response, callback);
			}, 1));
		} else {
			GameRequest (request, (SpinResponse response, string source) => {
				GameState.CurrentGame.LastResponse = source;
				ProcessSpinResponse (response, callback);
			}, (ErrorData error) => {
				// A failed spin still marks the game done, so code waiting on IsDone proceeds,
				// with IsError set and the error text in LastResponse.
				GameState.CurrentGame.IsDone = true;
				GameState.CurrentGame.IsError = true;
				GameState.CurrentGame.LastResponse = error.ToString ();

				if (errorCallback != null) {
					errorCallback (error);
				}
			});
		}
	}
	
	/**
	 * Make spin response
	 */
	private static void ProcessSpinResponse (SpinResponse response, Action<SpinResponse> callback)
	{
		// Applies a spin result to game and session state, then invokes the callback last, so it
		// sees every update.
		LogUtil.D (string.Format ("[ServerHelper:Spin] => {0}", response.ToString ()));
		// The bet is deducted from session.Balance locally in both modes; the server balance only
		// reaches TempUserBalance below.
		session.Balance = session.Balance - GameState.CurrentGame.TotalBet; 
		GameState.CurrentGame.WinLines = response.WinLines;
		GameState.CurrentGame.WinLinesLength = response.WinLinesLength;
		GameState.CurrentGame.ReelSymbols = response.Symbols;
		GameState.CurrentGame.IsDone = true;
		GameState.CurrentGame.DealerDoubleCard = response.CardForDouble;
		GameState.FreeGame.WildBonus = response.WildBonus;
		GameState.FreeGame.ScatterScore = response.ScatterScore;
		GameState.FreeGame.WildPositions = response.WildPositions;

		// TotalWinScore is added to, not reset, here, so it accumulates on top of whatever value
		// it held before this spin.
		if (GameState.FreeGame.ScatterScore > 0) {
			GameState.CurrentGame.TotalWinScore += GameState.FreeGame.ScatterScore;
		}

		// WinLines and Scores are parallel: Scores[i] belongs to WinLines[i]. For WinLines [3, 7]
		// and Scores [10, 25], LinesScore[3] becomes 10, LinesScore[7] becomes 25 and
		// TotalWinScore grows by 35. An existing entry for a line is overwritten.
		if (response.WinLines != null && response.WinLines.Count > 0) {
			for (int i = 0; i < response.WinLines.Count; i++) {
				if (GameState.CurrentGame.LinesScore.ContainsKey (response.WinLines [i])) {
					GameState.CurrentGame.LinesScore [response.WinLines [i]] = response.Scores [i];
				} else {
					GameState.CurrentGame.LinesScore.Add (response.WinLines [i], response.Scores [i]);
				}

				GameState.CurrentGame.TotalWinScore += response.Scores [i];
			}
		}

		// The list is replaced on every spin. Each step's Score list is summed, so [5, 10] is
		// stored as 15. If any steps exist, a super game with keyword "preDesignedBonus" and
		// symbol 9 is queued.
		GameState.CurrentGame.PreDesignedBonusData = new List<CurrentGameState.PreDisignedState> ();
		if (response.PreDesignedBonusData != null && response.PreDesignedBonusData.Count > 0) {
			foreach (var item in response.PreDesignedBonusData) {
				GameState.CurrentGame.PreDesignedBonusData.Add (new CurrentGameState.PreDisignedState {
					MidSymbols = item.MidSymbols,
					NewPosition = item.NewPosition,
					Score = item.Score.Sum ()
				});
			}
			GameState.CurrentGame.CurrentSuperGames.Add (new BonusGameData {
				Keyword = "preDesignedBonus",
				Symbol = 9
			});
		}

		GameState.FreeGame.FreeGamesCount = response.FreeGameCount;
		GameState.FreeGame.WildCoefs = response.WildCoefs;
		GameState.FreeGame.WildBonus = response.WildBonus;

		// Each configured bonus keyword that the server lists in AvailableBonusGame is queued as a
		// super game.
		var keywords = GameState.CurrentGame.BonusKeywords;
		if (keywords != null && keywords.Length > 0) {
			foreach (var keyword in keywords) {
				if (response.AvailableBonusGame.Contains (keyword.Keyword)) {
					GameState.CurrentGame.CurrentSuperGames.Add (keyword);
				}
			}
		}

		// With any super game queued, free game state is cleared and Lives is set to the number of
		// 9s on the reels minus 2. Four 9s give 2 lives and three give 1.
		if (GameState.CurrentGame.CurrentSuperGames.Count > 0) {
			GameState.FreeGame.Clear ();
			GameState.FreeGame.Lives = GameState.CurrentGame.ReelSymbols.Count (i => i == 9) - 2;
		}

		// Offline, the balance is rebuilt locally: a TempUserBalance of 100, a bet of 10 and
		// scores [5, 20] give 115. Online, the server's balance is taken as is.
		if (session.IsOfflineMode) {
			session.TempUserBalance -= GameState.CurrentGame.TotalBet;
			foreach (double score in response.Scores) {
				session.TempUserBalance += score;
			}
		} else {
			session.TempUserBalance = response.Balance;
		}
		session.UpdateBonusData (response.Bonus);
		session.UpdateLevelData (response.Level);
		session.ReceivedBonus = response.ReceivedBonus;

		if (callback != null) {
			callback (response);
		}
	}
	
	/**
     * Request be called after handle five cards game
     */
	public static void DoubleFiveCardsGameRequest (int cardNum, Action callback)
	{
		// Read before ClearLocal so the dealer card shown after the spin is still available to
		// compare with the player's pick.
		int oldCardIndex = GameState.CurrentGame.DealerDoubleCard;
		GameState.CurrentGame.ClearLocal ();

		if (session.IsOfflineMode) {
			// Offline, RandomWin sets IsDoubleWin first, but ProcessFiveCardDouble then sets it
			// again from the generated response's IsWin.
			TopBarDemo.Instance.StartCoroutine (WaitAndInvokeAction.Instance.WaitAndInvoke (() => {
				GameState.CurrentGame.IsDoubleWin = OfflineDouble.RandomWin ();
				FiveCardsDoubleResponse response = OfflineDouble.FiveCardsDouble (cardNum);
				ProcessFiveCardDouble (response, cardNum, oldCardIndex, callback);
				// session.Balance already had the bet removed in ProcessSpinResponse, so this adds
				// the doubled or zeroed win on top.
				session.TempUserBalance = session.Balance + GameState.CurrentGame.TotalWinScore;
				if (callback != null) {
					callback ();
				}
			}, 0.5f));
		} else {
			GameRequest (new CardDoubleRequest (cardNum), (FiveCardsDoubleResponse response, string source) => {
				GameState.CurrentGame.LastResponse = source;
				ProcessFiveCardDouble (response, cardNum, oldCardIndex, callback);
				session.TempUserBalance = response.Balance;
				session.UpdateBonusData (response.Bonus);
				session.UpdateLevelData (response.Level);
				if (callback != null) {
					callback ();
				}
			}, (ErrorData error) => {
				// The callback runs before LastResponse is set, so during the callback
				// LastResponse still holds the previous body.
				GameState.CurrentGame.IsDone = true;
				GameState.CurrentGame.IsError = true;
				if (callback != null) {
					callback ();
				}
				GameState.CurrentGame.LastResponse = error.ToString ();
			});
		}
	}
	
	/**
	 * Process five cards double
	 */
	private static void ProcessFiveCardDouble (FiveCardsDoubleResponse response, int cardNum, int oldCardIndex, Action callback)
	{
		// CardsArray[0] becomes the new dealer card, and cardNum indexes the player's chosen card
		// in the same array.
		GameState.CurrentGame.DoubleCards = response.CardsArray;
		GameState.CurrentGame.IsDone = true;
		GameState.CurrentGame.DealerDoubleCard = response.CardsArray [0];
		var selectedCard = CardDescriptor.FromIndex (GameState.CurrentGame.DoubleCards [cardNum]).IntValue;
		var oldCard = CardDescriptor.FromIndex (oldCardIndex).IntValue;
		// A win where the chosen card's IntValue equals the old dealer card leaves the total
		// unchanged. Any other win doubles it, and a loss zeroes it. With a total of 50, these
		// give 50, 100 and 0 respectively.
		var isForward = selectedCard == oldCard;
		GameState.CurrentGame.IsDoubleWin = response.IsWin;
		GameState.CurrentGame.IsDoubleForward = isForward;
		GameState.CurrentGame.DoubleSelectedCardIndex = cardNum;
		if (response.IsWin) {
			if (!isForward) {
				GameState.CurrentGame.TotalWinScore *= 2;
			}
		} else {
			GameState.CurrentGame.TotalWinScore = 0;
		}
	}
	
	/**
     * Request be called after handle red black game
     */
	public static void DoubleRedBlackGameRequest (Action callback)
	{
		// Red/black doubling has no card choice: a win doubles TotalWinScore and a loss zeroes it.
		// Offline, the result comes from RandomWin after a delay argument of 0.5.
		GameState.CurrentGame.ClearLocal ();

		if (session.IsOfflineMode) {
			TopBarDemo.Instance.StartCoroutine (WaitAndInvokeAction.Instance.WaitAndInvoke (() => {
				GameState.CurrentGame.IsDoubleWin = OfflineDouble.RandomWin ();
				if (GameState.CurrentGame.IsDoubleWin) {
					GameState.CurrentGame.TotalWinScore *= 2;
				} else {
					GameState.CurrentGame.TotalWinScore = 0;
				}

				session.TempUserBalance = session.Balance + GameState.CurrentGame.TotalWinScore;
				if (callback != null) {
					callback ();
				}
			}, 0.5f));
		} else {
			// The request is a CardDoubleRequest without a card number, and only IsWin, Balance,
			// Bonus and Level are read from the response.
			GameRequest (new CardDoubleRequest (), (FiveCardsDoubleResponse response, string source) => {
				GameState.CurrentGame.LastResponse = source;
				GameState.CurrentGame.IsDoubleWin = response.IsWin;
				if (response.IsWin) {
					GameState.CurrentGame.TotalWinScore *= 2;
				} else {
					GameState.CurrentGame.TotalWinScore = 0;
				}
				session.TempUserBalance = response.Balance;
				session.UpdateBonusData (response.Bonus);
				session.UpdateLevelData (response.Level);
				if (callback != null) {
					callback ();
				}
			}, (ErrorData error) => {
				GameState.CurrentGame.IsDone = true;
				GameState.CurrentGame.IsError = true;
				if (callback != null) {
					callback ();
				}
				GameState.CurrentGame.LastResponse = error.ToString ();
			});
		}
	}

	/**
     * Request at free spin game
     */
	public static void FreeSpin (Action<FreeSpinResponse> callback, Action errorCallback)
	{
		// IsDone is reset before the request. When the "selectedSlot" preference is "fruit", the
		// fruit handler runs and the callback is not passed on. That path reports success only
		// through GameState.FreeGame, where it sets IsDone to true.
		GameState.FreeGame.IsDone = false;
		if (GamePrefs.GetString ("selectedSlot").Equals ("fruit"))
			GetFreeGameFruitHandler (errorCallback);
        else
			GetFreeGameHandler (callback, errorCallback);
	}
	
	/**
	 * Make free spin game response
     */
	private static void GetFreeGameHandler (Action<FreeSpinResponse> callback, Action errorCallback)
	{
		// Applies a free spin much like ProcessSpinResponse, but deducts no bet, also adds the
		// free-game scores, and always takes the server balance.
		GameRequest (new FreeGameRequest (), (FreeSpinResponse response, string source) => {
			GameState.CurrentGame.LastResponse = source;
			GameState.CurrentGame.WinLines = response.WinLines;
			GameState.CurrentGame.WinLinesLength = response.WinLinesLength;
			GameState.CurrentGame.ReelSymbols = response.Symbols;
			GameState.CurrentGame.IsDone = true;
			GameState.CurrentGame.DealerDoubleCard = response.CardForDouble;
			GameState.FreeGame.WildPositions = response.WildPositions;
			if (response.WildBonus >= 0) {
				GameState.FreeGame.WildBonus = response.WildBonus;
			}
			GameState.FreeGame.ScatterScore = response.ScatterScore;
			if (GameState.FreeGame.ScatterScore > 0) {
				GameState.CurrentGame.TotalWinScore += GameState.FreeGame.ScatterScore;
			}
			GameState.FreeGame.FreeLines = response.FreeLines;
			GameState.FreeGame.FgScores = response.FgScores;
			// FgScores must be non-null here; its sum is added to TotalWinScore, for example [4,
			// 6] adds 10.
			if (GameState.FreeGame.FgScores.Count > 0) {
				GameState.CurrentGame.TotalWinScore += GameState.FreeGame.FgScores.Sum ();
			}
			if (response.WinLines != null && response.WinLines.Count > 0) {
				for (int i = 0; i < response.WinLines.Count; i++) {
					if (GameState.CurrentGame.LinesScore.ContainsKey (response.WinLines [i])) {
						GameState.CurrentGame.LinesScore [response.WinLines [i]] = response.Scores [i];
					} else {
						GameState.CurrentGame.LinesScore.Add (response.WinLines [i], response.Scores [i]);
					}
					GameState.CurrentGame.TotalWinScore += response.Scores [i];
				}
			}
			GameState.CurrentGame.PreDesignedBonusData = new List<CurrentGameState.PreDisignedState> ();
			if (response.PreDesignedBonusData != null && response.PreDesignedBonusData.Count > 0) {
				foreach (var item in response.PreDesignedBonusData) {
					GameState.CurrentGame.PreDesignedBonusData.Add (new CurrentGameState.PreDisignedState {
						MidSymbols = item.MidSymbols,
						NewPosition = item.NewPosition,
						Score = item.Score.Sum ()
					});
				}
				GameState.CurrentGame.CurrentSuperGames.Add (new BonusGameData {
					Keyword = "preDesignedBonus",
					Symbol = 9
				});
			}
			if (GameState.CurrentGame.CurrentSuperGames.Count > 0) {
				GameState.FreeGame.Clear ();
				GameState.FreeGame.Lives = GameState.CurrentGame.ReelSymbols.Count (i => i == 9) - 2;
			}
			session.TempUserBalance = response.Balance;
			session.UpdateBonusData (response.Bonus);
			session.UpdateLevelData (response.Level);

			// The callback runs before FreeGamesCount, WildCoefs and WildBonus are updated below,
			// so during the callback these still hold their previous values.
			if (callback != null)
				callback (response);

			GameState.FreeGame.FreeGamesCount = response.FreeGameCount;
			GameState.FreeGame.WildCoefs = response.WildCoefs;
			GameState.FreeGame.WildBonus = response.WildBonus;
		}, (ErrorData error) => {
			GameState.CurrentGame.IsDone = true;
			GameState.CurrentGame.IsError = true;

			// errorCallback is skipped only when the error's State equals ServerUnavailable; any
			// other failure invokes it.
			if (errorCallback != null && error.State != ServerUnavailable)
				errorCallback ();

			GameState.CurrentGame.LastResponse = error.ToString ();
		});
	}
	
	/**
	 * Make free spin game response
     */
	private static void GetFreeGameFruitHandler (Action errorCallback)
	{
		// Fruit free games copy the board position, lives and score into FreeGame and add that
		// score to TotalWinScore; no caller callback runs on success.
		GameRequest (new FreeGameRequest (), (FruitFreeGameResponse response, string source) => {
			GameState.CurrentGame.LastResponse = source;

			GameState.FreeGame.Balance = response.Balance;
			GameState.FreeGame.Lives = response.Lives;
			GameState.FreeGame.MidSymbols = response.MidSymbols;
			GameState.FreeGame.NewPosition = response.NewPosition;
			GameState.FreeGame.Score = response.Score;
			GameState.FreeGame.IsDone = true;
			GameState.CurrentGame.TotalWinScore += response.Score;

			session.TempUserBalance = response.Balance;
			session.UpdateBonusData (response.Bonus);
			session.UpdateLevelData (response.Level);
		}, (ErrorData error) => {
			GameState.CurrentGame.IsDone = true;
			GameState.CurrentGame.IsError = true;

			if (errorCallback != null)
				errorCallback ();

			GameState.CurrentGame.LastResponse = error.ToString ();
		});
	}
	
	/**
	 * Safe bonus game request
	 */
	public static void SafeBonusGame (Action callback, Action errorCallback = null, string action = "safe")
	{
		// SafeBonusGame and DoorBonusGame differ only in the default action string sent to
		// BonusGame; a caller can override it.
		BonusGame (action, callback, errorCallback);
	}
	
	/**
	 * Door bonus game request
	 */
	public static void DoorBonusGame (Action callback, Action errorCallback = null, string action = "door")
	{
		BonusGame (action, callback, errorCallback);
	}
	
	/**
	 * Make bonus game response
	 */
	private static void BonusGame (string action, Action callback, Action errorCallback = null)
	{
		// Bonus state is cleared before the request, so after a failure it stays cleared while
		// IsError is set.
		GameState.BonusGame.Clear ();
		GameRequest (new BonusGameRequest (action), (BonusResponse response, string source) => {
			GameState.CurrentGame.LastResponse = source;

			// Missing Coef or Symbol values become 0, and StartDoor or StartDoor2 count as set
			// only when equal to 1.
			GameState.BonusGame.Coef = response.Coef.GetValueOrDefault ();
			GameState.BonusGame.Lives = response.Lifes;
			GameState.BonusGame.Score = response.Score;
			GameState.BonusGame.StartDoorGame = response.StartDoor == 1;
			GameState.BonusGame.StartDoor2Game = response.StartDoor2 == 1;
			GameState.BonusGame.Item = response.Item;
			GameState.BonusGame.Dice = response.Dice;
			GameState.BonusGame.Symbol = response.Symbol.GetValueOrDefault ();
			GameState.CurrentGame.TotalWinScore += response.Score;
			session.TempUserBalance = response.Balance;
			session.UpdateBonusData (response.Bonus);
			session.UpdateLevelData (response.Level);

			if (callback != null)
				callback ();
		}, (ErrorData error) => {
			GameState.CurrentGame.IsDone = true;
			GameState.CurrentGame.IsError = true;

			if (errorCallback != null)
				errorCallback ();

			GameState.CurrentGame.LastResponse = error.ToString ();
		});
	}
	
	/**
	 * Apply next pre-designed bonus step to free game state
	 */
	public static void ApplyNextPreDesignedData ()
	{
		// Lives is saved before Clear and written back afterwards, so it survives across steps. If
		// no steps remain, FreeGame is cleared and Lives is not restored.
		var lives = GameState.FreeGame.Lives;
		GameState.FreeGame.Clear ();

		if (GameState.CurrentGame.PreDesignedBonusData.Count > 0) {
			var item = GameState.CurrentGame.PreDesignedBonusData[0];
			GameState.FreeGame.MidSymbols = item.MidSymbols;
			GameState.FreeGame.NewPosition = item.NewPosition;
			GameState.FreeGame.Score = item.Score;
			GameState.FreeGame.IsDone = true;

			//Lose lives
			if (new [] { 0, 7, 13, 20 }.Contains (GameState.FreeGame.NewPosition))
				lives--;

			GameState.FreeGame.Lives = lives;
			// Steps are consumed in order from the front, and each step's summed score is added to
			// TotalWinScore.
			GameState.CurrentGame.PreDesignedBonusData.RemoveAt (0);
			GameState.CurrentGame.TotalWinScore += GameState.FreeGame.Score;
		}
	}

	/// <summary>
	/// Default error handler used by SaveUserData when the caller supplies none.
	/// </summary>
	private static void OnErrorRequest (ErrorData errorData)
	{
		PhoneUtils.ShowToast (Constants.ServerError, true);
		PopupManager.CloseSystemPopup ();
		LogUtil.D (errorData != null ? errorData.ToString () : "error data is null.");
	}
	
	#region Livetex

	//Request to send message to Livetex support

	public static void LivetexSendMessage (string text, Action<LivetexSendMessageResponse> successAction, Action errorAction)
	{
		// Forwards the response or signals failure; errorAction gets no ErrorData.
		var request = new Server.Request.Common.Livetex.LivetexSendMessageRequest {Text = text};
		SendRequest (request, (LivetexSendMessageResponse data) => {
			if (successAction != null) {
				successAction (data);
			}
		}, (ErrorData error) => {
			if (errorAction != null) {
				errorAction ();
			}
		});
	}

	//Request to get messages from Livetex support

	public static void LivetexCheckTextMessage (Action<LivetexListMessageResponse> successAction, Action errorAction)
	{
		// Only messages after session.LivetexLastMessageID are requested; this method does not
		// update that ID.
		var request = new Server.Request.Common.Livetex.LivetexCheckTextMessageRequest {
			FromID = session.LivetexLastMessageID
		};
		SendRequest (request, (LivetexListMessageResponse data) => {
			if (successAction != null) {
				successAction (data);
			}
		}, (ErrorData error) => {
			if (errorAction != null) {
				errorAction ();
			}
		});
	}

	#endregion

	//Request to check connection with server
	public static void PingServer (Action<bool> callback)
	{
		// Reports true only when the server answers with Pong set; a false Pong and any error both
		// report false.
		SendRequest (new PingRequest (), (PingData data) => {
			if (data.Pong) {
				if (callback != null)
					callback (true);
			} else {
				if (callback != null)
					callback (false);
			}
		}, (ErrorData error) => {
			if (callback != null)
				callback (false);
		});
	}


	/// <summary>
	/// Outside offline mode, a missing network opens a "LostConnection" popup (or
	/// "LostConnectionDemo" when not in real mode) and returns. Neither callback runs in that case.
	/// The body is deserialized only when a success callback exists.
	/// </summary>
	public static void SendRequest<T> (BaseRequest request, Action<T> success, Action<ErrorData> error)
	{
		if (!session.IsOfflineMode && !PhoneUtils.IsNetworkAvailable ()) {
			string connectionLostKey = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";

			PopupManager.Open (connectionLostKey);
			return;
		}

		SlotsServerClient.Instance.SendRequest (request, (response) => {
			if (success != null) {
				var dataResponse = JsonConvert.DeserializeObject<JsonDataResponse<T>> (response.GetBodyAsText (), jsonSettings);
				success (dataResponse.Data);
			}
		}, (errorData) => {
			if (error != null) {
				error (errorData);
			}
		}, false);
	}

	/// <summary>
	/// Same as SendRequest&lt;T&gt;, but the raw body text is also passed to success; game handlers
	/// keep it as CurrentGame.LastResponse.
	/// </summary>
	public static void GameRequest<T> (BaseRequest request, Action<T, string> success, Action<ErrorData> error)
	{
		if (!session.IsOfflineMode && !PhoneUtils.IsNetworkAvailable ()) {
			string connectionLostKey = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";

			PopupManager.Open (connectionLostKey);
			return;
		}

		SlotsServerClient.Instance.SendRequest (request, (response) => {
			if (success != null) {
				var dataResponse = JsonConvert.DeserializeObject<JsonDataResponse<T>> (response.GetBodyAsText (), jsonSettings);
				success (dataResponse.Data, response.GetBodyAsText ());
			}
		}, (errorData) => {
			if (error != null) {
				error (errorData);
			}
		}, false);
	}

	/// <summary>
	/// Variant for requests whose response body is not needed: success gets no data.
	/// </summary>
	public static void SendRequest (BaseRequest request, Action success, Action<ErrorData> error)
	{
		if (!session.IsOfflineMode && !PhoneUtils.IsNetworkAvailable ()) {
			string connectionLostKey = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";

			PopupManager.Open (connectionLostKey);
			return;
		}

		SlotsServerClient.Instance.SendRequest (request, (response) => {
			if (success != null) {
				success ();
			}
		}, (errorData) => {
			if (error != null) {
				error (errorData);
			}
		}, false);
	}
}
