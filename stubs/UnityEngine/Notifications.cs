// Stand-in for UnityEngine's iOS local notifications: the device's notification centre is not
// here, so scheduled notifications are only kept in a list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CalendarUnit { None = 0, Day = 16 }

	public sealed class LocalNotification
	{
		public string alertBody;
		public DateTime fireDate;
		public CalendarUnit repeatInterval;
	}

	public static class NotificationServices
	{
		/// <summary>The notifications scheduled and not cancelled.</summary>
		public static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();

		public static void ScheduleLocalNotification(LocalNotification notification) { Scheduled.Add(notification); }

		public static void CancelAllLocalNotifications() { Scheduled.Clear(); }
	}
}
