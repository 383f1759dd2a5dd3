/*
 * Sets up the Facebook SDK on start and keeps the component alive across scene loads. If the
 * session supplies a Facebook app id, that id replaces the configured ones before FB.Init runs.
 * The app is activated at once if the SDK is already initialized, otherwise from the Init
 * callback. It is activated again whenever the app resumes.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacebookController : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Start () {

        string appID = SessionData.Instance.FbID;
        Facebook.Unity.FB.GraphApiVersion = "v3.0";

        if (!string.IsNullOrEmpty(appID))
        {
            LogUtil.D(string.Format("===>>> Facebook: New AppId: {0}", appID));

            if (Facebook.Unity.Settings.FacebookSettings.AppIds != null)
            {
                LogUtil.D("===>>> Facebook: Old AppId removed");
                Facebook.Unity.Settings.FacebookSettings.AppIds.Clear();
            }

            Facebook.Unity.Settings.FacebookSettings.AppIds = new List<string>() { appID };
        }

		if (Facebook.Unity.FB.IsInitialized)
        {
			Facebook.Unity.FB.ActivateApp();
		}
		else
        {
			Facebook.Unity.FB.Init(() => {
				LogUtil.D("===>>> Facebook: initialized... ok");
                Facebook.Unity.FB.ActivateApp();
                LogUtil.D("===>>> Facebook: activated... ok");
            });
		}
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // A pauseStatus of false means the app has returned to the foreground.
        if(!pauseStatus && Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.ActivateApp();
            LogUtil.D("===>>> Facebook: activated... ok");
        }
    }
}
