// Stand-in for the Simple Android Notifications asset (the device's local notification service):
// keeps the pending notifications with the time each is due, cancels them by id, and shows each
// one when it comes due.
using System;
using System.Collections.Generic;
using System.Linq;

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
        public static List<PendingNotification> Shown = new List<PendingNotification>();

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

        // Called as the clock moves: prints each notification that has come due and drops it.
        public static void ShowDue(DateTime now)
        {
            foreach (PendingNotification due in Pending.Where(n => n.Due <= now).OrderBy(n => n.Due).ToList())
            {
                Pending.Remove(due);
                Shown.Add(due);
                Console.WriteLine("[notification] " + due.Title + ": " + due.Message);
            }
        }
    }
}
