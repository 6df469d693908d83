// Part of the stand-in for the Unity engine: UnityEngine.iOS local notifications, in place of the device's.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.iOS
{
	// 0 (the default) means no repeat.
	public enum CalendarUnit { Year = 4, Month = 8, Day = 16, Hour = 32, Minute = 64, Week = 256 }

	public class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
		public CalendarUnit repeatInterval;
	}

	public static class NotificationServices
	{
		static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();
		public static LocalNotification[] scheduledLocalNotifications => s_Scheduled.ToArray();

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			s_Scheduled.Add(notification);
			Debug.Log("[NotificationServices] ScheduleLocalNotification(" + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
				+ ", " + notification.alertBody + ", " + notification.repeatInterval + ")");
		}
		// Clears notices already delivered; none are, so only the call is logged.
		public static void ClearLocalNotifications() => Debug.Log("[NotificationServices] ClearLocalNotifications()");
		public static void CancelAllLocalNotifications()
		{
			s_Scheduled.Clear();
			Debug.Log("[NotificationServices] CancelAllLocalNotifications()");
		}
	}
}
