// Plain stand-in for the device's local notification scheduler: it keeps the scheduled
// notifications in a list and writes each change to the log; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlatformServices
{
    public static class LocalNotifications
    {
        public class Notification
        {
            public string title;
            public string body;
            public DateTime fireTime;
            // TimeSpan.Zero: shown once.
            public TimeSpan repeat;
            public string icon;
            public string iconSmall;
        }

        static List<Notification> pending = new List<Notification>();

        public static IList<Notification> Pending
        {
            get { return pending.AsReadOnly(); }
        }

        public static void Schedule(string title, string body, DateTime fireTime, TimeSpan repeat, string icon, string iconSmall)
        {
            pending.Add(new Notification
            {
                title = title,
                body = body,
                fireTime = fireTime,
                repeat = repeat,
                icon = icon,
                iconSmall = iconSmall,
            });
            Debug.LogFormat("LocalNotifications: scheduled \"{0}\" / \"{1}\" at {2:yyyy-MM-dd HH:mm:ss}{3}",
                title, body, fireTime, repeat == TimeSpan.Zero ? "" : ", every " + repeat);
        }

        public static void CancelAll()
        {
            Debug.LogFormat("LocalNotifications: cleared {0} notification(s)", pending.Count);
            pending.Clear();
        }
    }
}
