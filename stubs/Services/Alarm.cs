// Stand-in for the device's local notifications: scheduled alarms are kept in a list and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio
{
	public class Alarm
	{
		/// <summary>
		/// The alarms scheduled now, one a key.
		/// </summary>
		public static readonly List<Alarm> scheduled = new List<Alarm>();

		public string key;
		public string title;
		public string message;
		public DateTime date;

		public static void Register(string key, string title, string message, DateTime date)
		{
			scheduled.RemoveAll(a => a.key == key);

			Alarm alarm = new Alarm();
			alarm.key = key;
			alarm.title = title;
			alarm.message = message;
			alarm.date = date;
			scheduled.Add(alarm);

			Debug.Log(string.Format("[alarm] {0} at {1:yyyy/MM/dd HH:mm:ss}: {2} - {3}", key, date, title, message));
		}

		public static void AllUnregister()
		{
			scheduled.Clear();
			Debug.Log("[alarm] all cancelled");
		}
	}
}
