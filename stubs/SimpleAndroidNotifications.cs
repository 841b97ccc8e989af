// Stand-in for the Simple Android Notifications asset (the device's local notification service):
// keeps the pending notifications with the time each is due, and cancels them by id.
using System;
using System.Collections.Generic;

namespace Assets.SimpleAndroidNotifications
{
    public class PendingNotification
    {
        public int Id;
        public string Title;
        public string Message;
        public DateTime Due;
    }

    public static class NotificationManager
    {
        public static List<PendingNotification> Pending = new List<PendingNotification>();

        // A notification sent again with the same id replaces the pending one, as on the device.
        public static void Send(int id, TimeSpan delay, string title, string message)
        {
            Cancel(id);
            Pending.Add(new PendingNotification
            {
                Id = id,
                Title = title,
                Message = message,
                Due = UnityEngine.Host.Now + delay
            });
        }

        public static void Cancel(int id)
        {
            Pending.RemoveAll(n => n.Id == id);
        }
    }
}
