/*
 * Wraps push-notification setup in a lazily created singleton. Init reads the app key from
 * SessionData, starts the SDK with an open handler, enables verbose logging, subscribes to
 * subscription changes and hides notifications that arrive while the app is in focus. SetCustomTag
 * sends at once after Init, or else stores one pending tag that Init sends once it finishes.
 * SetCustomTags passes its pairs straight through with no buffering.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Slots.Scripts.Common
{
    public class OneSignalManager
    {

        private bool isInitialized = false;
        /// <summary>
        /// Only one tag pair is buffered, so a second SetCustomTag before Init overwrites the first
        /// and only the last pair is sent.
        /// </summary>
        private bool isNeedSendTags = false;
        private string tagName;
        private string tagValue;

        private static OneSignalManager _instance = null;
        public static OneSignalManager Instance
        {
            get
            {
                if (null == _instance)
                {
                    // Created on first access, but Init must still be called before tags are sent
                    // immediately.
                    _instance = new OneSignalManager();
                }
                return _instance;
            }
        }

        public void Init()
        {
            LogUtil.D("===>>>OneSignal INIT");
            var oneSignalAppKey = SessionData.Instance.OSAppKey;

            OneSignal.StartInit(oneSignalAppKey, null)
                                     .HandleNotificationOpened(HandleNotificationOpened)
                                     .EndInit();

            OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.VERBOSE);
            OneSignal.subscriptionObserver += OneSignalOnSubscriptionObserver;
            // None means notifications received while the app is in the foreground are not
            // displayed.
            OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.None;

            // Set before flushing, so any later SetCustomTag call sends directly instead of
            // buffering.
            isInitialized = true;

            if (isNeedSendTags)
            {
                OneSignal.SendTag(tagName, tagValue);
                // Cleared so that calling Init again does not resend the same tag.
                isNeedSendTags = false;
            }
        }

        void OneSignalOnSubscriptionObserver(OSSubscriptionStateChanges stateChanges)
        {
            LogUtil.D(string.Format("===>>>OneSignal stateChanges: {0}", stateChanges));
            Debug.Log(string.Format("===>>>OneSignal stateChanges.to.userId: {0}", stateChanges.to.userId));
            Debug.Log(string.Format("===>>>OneSignal stateChanges.to.subscribed: {0}", stateChanges.to.subscribed));
        }

        void HandleNotificationOpened(OSNotificationOpenedResult result)
        {

        }

        /// <summary>
        /// For example, SetCustomTag("level", "5") before Init stores the pair and marks it
        /// pending, and Init later sends level=5.
        /// </summary>
        public void SetCustomTag(string tagName, string tagValue)
        {
            this.tagName = tagName;
            this.tagValue = tagValue;
            if (isInitialized)
            {
                LogUtil.D(string.Format("===>>> OneSignal SetCustomTag. TagName: {0}, value: {1}", tagName, tagValue));
                OneSignal.SendTag(tagName, tagValue);
            }
            else
            {
                LogUtil.D("===>>>OneSignal Try SetCustomTag later");
                isNeedSendTags = true;
            }
        }

        public void SetCustomTags(Dictionary<string, string> customTags)
        {
            // Sends every pair immediately, without checking whether Init has run.
            OneSignal.SendTags(customTags);
        }
    }
}
