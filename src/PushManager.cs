/*
 * Schedules local reminder notifications, and both overloads first cancel every pending local
 * notification so only the new ones remain.
 */
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;
using SimpleSQL;

public static class PushManager
{ 
    public static void AddLocalPush(string reminderText)
    {
        Debug.Log("==== start add local push ==== " + reminderText);

        UM_NotificationController.Instance.CancelAllLocalNotifications();
        UM_NotificationController.Instance.ScheduleLocalNotification(string.Empty, reminderText, 86400);
    }

    public static void AddLocalPush(SingleWord word = null)
    {
        UM_NotificationController.Instance.CancelAllLocalNotifications();

        if ( word != null)
        {
            // The word reminder uses 172800, twice the 86400 of the daily gift reminder, and is
            // skipped when word is null.
            UM_NotificationController.Instance.ScheduleLocalNotification(string.Empty, "其中一个词语:" + word.clue + " -- " + word.WordKey, 172800);
        }
        
        UM_NotificationController.Instance.ScheduleLocalNotification(string.Empty, "来领取你的每日礼物吧!", 86400);

    }

   
}
