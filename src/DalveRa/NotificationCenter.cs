using System;
using System.Collections.Generic;
using Server.Response.User;

namespace DalveRa
{
    /// <summary>
    /// Local notifications of the game: one per available bonus with a deadline, due when the
    /// bonus runs out. The phone's notification service is not reachable from here, so the
    /// scheduled notifications are kept in a list.
    /// </summary>
    public class NotificationCenter
    {
        private static NotificationCenter _instance;

        private readonly List<Notification> _scheduled = new List<Notification>();

        private int _lastId;

        public static NotificationCenter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NotificationCenter();
                }
                return _instance;
            }
        }

        private NotificationCenter()
        {
        }

        /// <summary>
        /// Asks the phone for permission to show notifications (alert, badge, sound).
        /// </summary>
        public void RegisterNotificationSettings()
        {
            LogUtil.D("[NotificationCenter] notification settings registered");
        }

        /// <summary>
        /// Schedules a notification for each available bonus (BonusDataHelper) that has seconds
        /// left, due when they run out. A bonus that already has one keeps it, unless reschedule is
        /// true: then every notification is dropped and made again from the current bonuses.
        /// </summary>
        public void ScheduleNotification(bool reschedule)
        {
            if (reschedule)
            {
                RemoveAllNotification();
            }

            List<Bonus> bonuses = BonusDataHelper.Instance.AvailableBonusList;
            if (bonuses == null)
            {
                return;
            }

            foreach (Bonus bonus in bonuses)
            {
                if (bonus == null || !bonus.LeftSeconds.HasValue || bonus.LeftSeconds.Value <= 0
                    || _scheduled.Exists(n => n.sysName == bonus.SysName))
                {
                    continue;
                }

                var notification = new Notification
                {
                    id = ++_lastId,
                    title = bonus.Name,
                    message = bonus.Name,
                    tag = bonus.SysName,
                    date = DateTime.Now.AddSeconds(bonus.LeftSeconds.Value),
                    sysName = bonus.SysName,
                    name = bonus.Name
                };
                _scheduled.Add(notification);
                LogUtil.D("[NotificationCenter] scheduled " + notification);
            }
        }

        /// <summary>
        /// Drops every scheduled notification.
        /// </summary>
        public void RemoveAllNotification()
        {
            _scheduled.Clear();
            LogUtil.D("[NotificationCenter] all notifications removed");
        }

        /// <summary>
        /// Drops the notification of the welcome bonus (Constants.WelcomeBonusSysName), once the
        /// player has made a deposit.
        /// </summary>
        public void CancelWelcomeNotif()
        {
            _scheduled.RemoveAll(n => n.sysName == Constants.WelcomeBonusSysName);
        }
    }
}
