using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;

namespace NorriLix
{
	/// <summary>
	/// Local notifications through the device's notification service, which knows them by int id.
	/// </summary>
	public static class Push
	{
		static Dictionary<string, int> _ids = new Dictionary<string, int>();

		public static void ScheduleLocalNotification(string id, string title, string message, int delaySeconds)
		{
			NotificationManager.Send(IdOf(id), TimeSpan.FromSeconds(delaySeconds), title, message);
		}

		public static void CancelLocalNotification(string id)
		{
			NotificationManager.Cancel(IdOf(id));
		}

		/// <summary>
		/// Each string id gets the next int the first time it is seen, and keeps it.
		/// </summary>
		static int IdOf(string id)
		{
			int number;
			if (!_ids.TryGetValue(id, out number))
			{
				number = _ids.Count + 1;
				_ids[id] = number;
			}
			return number;
		}
	}
}
