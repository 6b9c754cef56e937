// Stands in for the TinyLocalNotification Android plug-in (local notifications through the OS alarm service).
// No OS is reached here: it keeps the notifications it was asked to schedule, each with its delay and the
// small icon set at the time, for the host and tests to read back.
using System.Collections.Generic;

public static class TinyLocalNotification
{
	public class Notification
	{
		public int Id;
		public string Title;
		public string Body;
		public string SmallIcon;
		/// <summary>Seconds from the time it was sent until it fires; -1 while only added.</summary>
		public int DelaySeconds = -1;
	}

	static string smallIcon;
	/// <summary>The notifications added, by id; those sent carry their delay.</summary>
	public static readonly Dictionary<int, Notification> Scheduled = new Dictionary<int, Notification>();

	public static void Add(int id, string title, string body) => Scheduled[id] = new Notification { Id = id, Title = title, Body = body, SmallIcon = smallIcon };

	public static void Send(int id, int delaySeconds)
	{
		if (Scheduled.TryGetValue(id, out Notification n)) n.DelaySeconds = delaySeconds;
	}

	public static void SetSmallIcon(string name) => smallIcon = name;
}
