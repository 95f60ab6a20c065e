// Stand-in for Assets.SimpleAndroidNotifications, a third-party Unity asset that schedules Android
// local notifications. A plain stand-in written from its caller here (LocalPushManager.cs): there
// is no device, so it keeps what is scheduled and prints what is scheduled and cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Fixl,
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        private static readonly List<NotificationParams> scheduled_ = new List<NotificationParams>();

        /// <summary>The notifications scheduled and not cancelled.</summary>
        public static IReadOnlyList<NotificationParams> Scheduled => scheduled_;

        /// <summary>Schedules a notification; one with the same Id replaces the earlier one.</summary>
        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled_.RemoveAll(n => n.Id == notificationParams.Id);
            scheduled_.Add(notificationParams);
            Debug.Log("[Notification] scheduled #" + notificationParams.Id + " in "
                + (int)notificationParams.Delay.TotalSeconds + " s: " + notificationParams.Title
                + " / " + notificationParams.Message);
        }

        /// <summary>Cancels every scheduled notification.</summary>
        public static void CancelAll()
        {
            Debug.Log("[Notification] cancelled all (" + scheduled_.Count + " scheduled)");
            scheduled_.Clear();
        }
    }
}
