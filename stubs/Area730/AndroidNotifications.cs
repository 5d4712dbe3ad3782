// Stands in for the Area730 Android notifications plug-in (Area730.Notifications): no device
// shows anything; the scheduled notifications are kept (AndroidNotifications.scheduled) with their
// id, body, delay and whether they repeat, and are cancelled and cleared as the device would. No
// notification is made ahead under a name: GetNotificationBuilderByName finds none.
using System;
using System.Collections.Generic;

namespace Area730.Notifications
{
	public class Notification
	{
		public int id;
		public string body;
		public TimeSpan delay;
		internal bool repeating;
		/// <summary>When it was scheduled (UTC); it shows once delay has passed.</summary>
		internal DateTime scheduledAt;

		internal Notification Copy() { return (Notification)MemberwiseClone(); }
	}

	public class NotificationBuilder
	{
		readonly Notification n = new Notification();

		public NotificationBuilder(int id, string title, string body) { n.id = id; n.body = body; }

		public NotificationBuilder setId(int id) { n.id = id; return this; }
		public NotificationBuilder setTitle(string title) { return this; }
		public NotificationBuilder setBody(string body) { n.body = body; return this; }
		public NotificationBuilder setTicker(string ticker) { return this; }
		public NotificationBuilder setDelay(TimeSpan delay) { n.delay = delay; return this; }
		public NotificationBuilder setRepeating(bool repeating) { n.repeating = repeating; return this; }
		public NotificationBuilder setInterval(TimeSpan interval) { return this; }
		public NotificationBuilder setSmallIcon(string icon) { return this; }
		public NotificationBuilder setLargeIcon(string icon) { return this; }
		public NotificationBuilder setSound(string sound) { return this; }
		public NotificationBuilder setGroup(string group) { return this; }
		public NotificationBuilder setColor(string color) { return this; }
		public NotificationBuilder setAutoCancel(bool autoCancel) { return this; }
		public NotificationBuilder setAlertOnlyOnce(bool alertOnlyOnce) { return this; }
		public NotificationBuilder setVibrate(long[] pattern) { return this; }
		public NotificationBuilder setDefaults(int defaults) { return this; }

		public Notification build() { return n.Copy(); }
	}

	public static class AndroidNotifications
	{
		/// <summary>Host side: pending and shown notifications, in the order scheduled.</summary>
		public static readonly List<Notification> scheduled = new List<Notification>();

		public static NotificationBuilder GetNotificationBuilderByName(string name) { return null; }

		/// <summary>A notification with the id of a pending one replaces it.</summary>
		public static void scheduleNotification(Notification notification)
		{
			cancelNotification(notification.id);
			notification.scheduledAt = DateTime.UtcNow;
			scheduled.Add(notification);
		}

		public static void cancelNotification(int id) { scheduled.RemoveAll(n => n.id == id); }

		public static void cancelAll() { scheduled.Clear(); }

		/// <summary>Clears the ones already shown; a repeating one stays scheduled.</summary>
		public static void clearAll() { scheduled.RemoveAll(n => !n.repeating && DateTime.UtcNow - n.scheduledAt >= n.delay); }
	}
}
