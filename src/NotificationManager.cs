/*
 * Keeps one persistent local-notification scheduler alive across scenes. Outside the editor,
 * pausing the app clears pending notifications and schedules a single reminder six hours ahead,
 * using captions from the table manager. Resuming cancels all notifications and clears the badge.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NotificationManager : MonoSingleton<NotificationManager>
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationPause(bool pause)
    {
        if (Application.isEditor)
            return;
        
        if (!pause)
            CloseAllLocalPush();
        else
            CheckLocalPush();
    }

    public void Init_LocalPush()
    {
        if (Application.isEditor)
            return;
        
        // Initialization and clearing are skipped in the editor, the same as in the pause handler.
        UTNotifications.Manager.Instance.Initialize(false, 0, false);
        CloseAllLocalPush();
    }

    void CloseAllLocalPush()
    {
        UTNotifications.Manager.Instance.CancelAllNotifications();
        UTNotifications.Manager.Instance.SetBadge(0);
    }

    public void CheckLocalPush()
    {
        CloseAllLocalPush();

        // The delay is passed in seconds, so six hours becomes 21600, and the reminder always uses
        // id 0.
        TimeSpan pushDelay = TimeSpan.FromHours(6);
        ScheduleNotification(MonoSingleton<TableManager>.Instance.GetCaption("cp_push_title_001"), MonoSingleton<TableManager>.Instance.GetCaption("cp_push_sub_001"),
            (int)pushDelay.TotalSeconds, 0);
    }

	void ScheduleNotification(string title, string desc, int scheduleTime, int id)
	{
        UTNotifications.Manager.Instance.ScheduleNotification(scheduleTime, title, desc, id);
    }
	
}
