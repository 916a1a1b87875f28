using System;
using UnityEngine;

/// <summary>
/// Keeps the one local notification scheduled (the next free Space Balls game) and shows it when it is due
/// </summary>
public class NotificationTools
{
	private static DateTime timeScheduled;
	private static string message;

	/// <summary>
	/// called on every scene start; the schedule is kept here, so there is no service to set up
	/// </summary>
	public static void Init()
	{
	}

	/// <summary>
	/// replaces the scheduled notification
	/// </summary>
	public static void ResetSchedule(DateTime time, string text)
	{
		timeScheduled = time;
		message = text;
	}

	public static void CheckEvent()
	{
		if (message != null && DateTime.Now >= timeScheduled)
		{
			Debug.Log("NOTIFICATION: " + message);
			message = null;
		}
	}
}
