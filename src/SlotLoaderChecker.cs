/*
 * Loads the selected slot scene additively and drives a loading bar when a LoaderContainer object
 * exists. Awake clears the loaded flag and seeds the iOS container's bar. It then either removes
 * that UI in debug mode or starts LoadSlot. LoadSlot loads non-default slots from a downloaded
 * asset bundle first. On success it marks the slot menu loaded and destroys itself; on failure it
 * falls back to Gamehall.
 */
using System.Collections;

using UnityEngine;
using DalveRa;

public class SlotLoaderChecker : BaseController
{
	public GameObject SlotPlaceHolder;
	public GameObject iOS;
	private GameObject currentContainer;
	private LoadingProgressBar progressBar;

	private void Awake()
	{
		session.IsSlotMenuLoaded = false;

		var loaderContainer = GameObject.Find("LoaderContainer");
		if (loaderContainer != null)
		{
			this.currentContainer = this.iOS;
			this.currentContainer.SetActive(true);
			this.progressBar = this.currentContainer.transform.Find("Progress Bar").GetComponent<LoadingProgressBar>();

			// The bar resumes from the saved splash value, or 0 if none was stored.
			this.progressBar.StartProgressPosition = GamePrefs.GetFloat("SplashProgressValue", 0f);
		}

		if (session.SlotDebugMode)
		{
			if (this.currentContainer != null)
			{
				// Debug mode loads nothing, and the container's parent object is removed at once.
				NGUITools.DestroyImmediate(this.currentContainer.transform.parent.gameObject);
			}
		}
		else
		{
			StartCoroutine(LoadSlot());
		}
	}

	IEnumerator LoadSlot()
	{
		// The session's previous bundle is released before a new one may be stored below.
		session.UnloadBundle();

		var openingSlot = GamePrefs.GetString("selectedSlot");

		LogUtil.D(this, string.Format("Begin slot [{0}] loading...", openingSlot));
		{
			// Offline, a slot id containing "-fun" is its own default, and any other uses the
			// offline slot id. Online real mode defaults to "fruit", and other online play uses
			// the offline id. For example, "fruit" selected in real mode skips the bundle read.
			var defaultSlot = session.IsOfflineMode ? (openingSlot.Contains("-fun") ? openingSlot : session.SlotVariables.OfflineSlotId) : (session.IsRealMode ? "fruit" : session.SlotVariables.OfflineSlotId);

			if (openingSlot != defaultSlot)
			{
				var bundlePath = DalveRa.PhoneUtils.GetPhoneDocumentsPath() + "/" + openingSlot + ".bundle";

				var www = new WWW("file://" + bundlePath);

				yield return www;

				var bundle = www.assetBundle;

				try
				{
					// A throw here counts as a bad bundle: the file is deleted, the slot is marked
					// not downloaded and the bundle is dropped.
					www.Dispose();
				}
				catch
				{
					System.IO.File.Delete(bundlePath);

					session.SetSlotDownloadedState(openingSlot, false);

					bundle = null;
				}

				if (bundle != null)
				{
					session.Bundle = bundle;
				}
			}

			// A scene loads only for the default slot or from a bundle the session now holds.
			if (session.Bundle != null || openingSlot == defaultSlot)
			{
				var loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(openingSlot, UnityEngine.SceneManagement.LoadSceneMode.Additive );
				if (loadOperation != null)
				{
					session.ClearTempBalance();
					// Each step adds 0.01 to the bar, every 0.035 s while loading and every frame
					// once done. The loader finishes only when the scene is loaded and the bar, if any,
					// reaches 0.99.
					while (true)
					{
						if (loadOperation.isDone && (progressBar == null || progressBar.SceneLoadProgress >= 0.99f))
						{
							if (progressBar != null)
							{
								// The bar snaps to full before the loader is destroyed.
								progressBar.SceneLoadProgress = 1.0f;
							}

							session.IsSlotMenuLoaded = true;

							LogUtil.D(this, "Loading slot scene...ok");
				
							Resources.UnloadUnusedAssets();

							yield return new WaitForEndOfFrame();
							NGUITools.Destroy(gameObject);
							break;
						}

						if (this.progressBar != null && this.progressBar.SceneLoadProgress < 0.99f)
						{
							progressBar.SceneLoadProgress += 0.01f;
						}

						yield return new WaitForSeconds(loadOperation.isDone ? 0f : 0.035f);
					}
				}
			}
			else
			{
				// Reached when a required bundle failed to load: a toast is shown, any
				// SlotMenuLoader is removed and Gamehall is loaded instead.
				PhoneUtils.ShowToast("При открытии автомата произошла ошибка", false);
				var slotMenuLoader = GameObject.Find("SlotMenuLoader");
				if (slotMenuLoader != null)
				{
					NGUITools.Destroy(slotMenuLoader);
				}
				session.LoadScene("Gamehall");
				NGUITools.Destroy(gameObject);
			}
		}
	}
}
