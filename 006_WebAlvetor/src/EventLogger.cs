/*
 * Writes error, success-audit and exception entries to an event log that is opened lazily on first
 * use, creating its source when it is not found. Every write swallows exceptions, so logging never
 * throws to callers. LogOnce skips repeated messages and stops after 15 distinct ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;

internal static class EventLogger
{
	private static EventLog eventLog = null;

	private static List<string> loggedMessages = new List<string>();

	private static object GetSyncRoot()
	{
		return typeof(EventLogger);
	}

	public static void LogOnce(string message)
	{
		LogOnce(message, string.Empty);
	}

	public static void LogOnce(string message, string detail)
	{
		int count;
		lock (GetSyncRoot())
		{
			count = loggedMessages.Count;
			// Once the 15th distinct message is added, the list stays at 15 entries, so every
			// later call returns here. For example, with 14 messages logged, a new message records
			// count 14, is added and written, and because count + 1 reaches 15, the closing notice
			// is written too.
			if (loggedMessages.Count >= 15)
			{
				return;
			}
			if (loggedMessages.Contains(message))
			{
				return;
			}
			loggedMessages.Add(message);
			if (loggedMessages.Count >= 15)
			{
				for (int i = 0; i < loggedMessages.Count; i++)
				{
					loggedMessages[i] = null;
				}
			}
		}
		LogError(message + detail);
		if (count + 1 >= 15)
		{
			LogError(ManifestStrings.ResolveString(-42289488));
		}
	}

	public static void LogError(string message)
	{
		WriteEntry(message, EventLogEntryType.Error);
	}

	public static void LogSuccess(string message)
	{
		WriteEntry(message, EventLogEntryType.SuccessAudit);
	}

	public static void LogException(Exception exception)
	{
		try
		{
			WriteEntry(string.Format(ManifestStrings.ResolveString(-42289456), exception.Source, exception.Message, exception.StackTrace), EventLogEntryType.Error);
		}
		catch
		{
		}
	}

	private static void WriteEntry(string message, EventLogEntryType type)
	{
		try
		{
			GetEventLog().WriteEntry(message, type);
		}
		catch
		{
		}
	}

	private static EventLog GetEventLog()
	{
		if (eventLog != null)
		{
			return eventLog;
		}
		lock (GetSyncRoot())
		{
			if (eventLog != null)
			{
				return eventLog;
			}
			string source = ManifestStrings.ResolveString(-42289400);
			bool exists;
			try
			{
				// A SecurityException counts as a missing source, so creation is attempted. If
				// creation fails, WriteEntry swallows the error, eventLog stays null, and the next
				// write tries again.
				exists = EventLog.SourceExists(source);
			}
			catch (SecurityException)
			{
				exists = false;
			}
			if (!exists)
			{
				EventLog.CreateEventSource(source, ManifestStrings.ResolveString(-42289384));
			}
			eventLog = new EventLog(ManifestStrings.ResolveString(-42289384), ManifestStrings.ResolveString(-42046708), source);
		}
		return eventLog;
	}
}
