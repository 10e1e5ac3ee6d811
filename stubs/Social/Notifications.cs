// Stand-in for the UTNotifications plugin (local notifications): scheduled notifications are kept
// in Manager.Instance.Scheduled; cancelling empties it; the badge number is kept. No push
// services. The sample scripts in src/UTNotifications are the game's and are not defined here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class LocalNotification
	{
		public int id;
		public string title, text;
		public DateTime triggerDateTime;
	}

	public class Manager
	{
		static Manager instance;
		public static Manager Instance { get { return instance ?? (instance = new Manager()); } }
		public readonly List<LocalNotification> Scheduled = new List<LocalNotification>();
		public int Badge { get; private set; }
		public bool Initialized { get; private set; }
		public event Action OnInitialized;
		public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
		{
			Initialized = true;
			OnInitialized?.Invoke();
			return true;
		}
		/// <summary>A notification with the same id replaces the scheduled one, as on the device.</summary>
		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
		{
			Scheduled.RemoveAll(n => n.id == id);
			Scheduled.Add(new LocalNotification { id = id, title = title, text = text, triggerDateTime = DateTime.Now.AddSeconds(triggerInSeconds) });
		}
		public void CancelAllNotifications() { Scheduled.Clear(); }
		public void SetBadge(int badgeNumber) { Badge = badgeNumber; }
		internal static void Clear() { instance = null; }
	}

	public class Settings
	{
		public static Settings Instance { get; } = new Settings();
		public bool PushNotificationsEnabledFirebase { get { return false; } }
		public bool PushNotificationsEnabledAmazon { get { return false; } }
	}

	public static class SampleUtils
	{
		/// <summary>A key unique to the object: its path from the root.</summary>
		public static string UniqueName(Transform t) { return t.parent == null ? t.name : UniqueName(t.parent) + "/" + t.name; }
	}
}
