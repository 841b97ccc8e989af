/*
 * Forwards analytics events to the handler set in OnLogEvent. With no handler set, LogEvent does
 * nothing, and the dimensions may be null.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace NorriLix
{
	public static class Analytic
	{
		public static UnityAction<string, Dictionary<string, string>> OnLogEvent;

		public static void LogEvent(string name, Dictionary<string, string> dimensions = null)
		{
			if (null != OnLogEvent) OnLogEvent(name, dimensions);
		}
	}
}
