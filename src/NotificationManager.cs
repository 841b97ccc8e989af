/*
 * Schedules and cancels local notifications around app pause and resume. Start and each resume
 * cancel the two-day reminder and the offline-income notification. Each pause schedules a two-day
 * reminder and calls InvestOfflineController.CheckPushNoti. The static helpers build the title and
 * a body looked up by the type plus "Noti" through TextManager; the type string is also passed as
 * the first argument both when scheduling and when cancelling.
 */
using UnityEngine;
using System;
using NorriLix;

public class NotificationManager : MonoBehaviour
{
    public const string DAILYQUEST = "dailyquest";
    public const string OFFLINEINCOME = "offlineincome";
    public const string NOTPLAYGAME2DAY = "notplaygame2day";

    private bool lastPauseStatus;

    void Start()
    {
        Push.CancelLocalNotification(NOTPLAYGAME2DAY);
        Push.CancelLocalNotification(OFFLINEINCOME);
    }

    public static void PushShowNextDailyQuest()
    {
        DateTime now = UnbiasedTime.Instance.Now();
        // The delay is about 86400 seconds; reading the clock twice can take a fraction off, and
        // the int cast drops it.
        TimeSpan ts = now.AddDays(1) - UnbiasedTime.Instance.Now();

        PushNotification(DAILYQUEST, (int)ts.TotalSeconds);
    }

    public static void PushNotiTwoDay()
    {
        DateTime now = UnbiasedTime.Instance.Now();
        TimeSpan ts = now.AddDays(2) - UnbiasedTime.Instance.Now();//2 day

        PushNotification(NOTPLAYGAME2DAY, (int)ts.TotalSeconds);
    }

    public static void PushNotification(string type, int delay)
    {
        TextManager.Init();
        string title = TextManager.GetText("Factory Story");
        string message = TextManager.GetText("" + type + "Noti");

        Push.ScheduleLocalNotification(type, title, message, delay);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // A repeated pause is ignored so the reminder is not scheduled twice; repeated resumes
        // still pass and just cancel again.
        if (lastPauseStatus == pauseStatus && pauseStatus)
            return;

        lastPauseStatus = pauseStatus;

        if (pauseStatus)
        {
            PushNotiTwoDay();
            Singleton<InvestOfflineController>.Instance.CheckPushNoti();
        }
        else
        {
            Push.CancelLocalNotification(NOTPLAYGAME2DAY);
            Push.CancelLocalNotification(OFFLINEINCOME);
        }
    }
}
