/*
 * Writes messages to the Windows Application event log under a fixed source, creating that source
 * on first use and caching the EventLog in a static field shared by all callers. UniqueError
 * records each distinct message key once and stops after MaxErrors keys, adding a final notice
 * that no more will be recorded. Each write swallows exceptions, so a logging failure never
 * reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;

namespace WebAlvetor.ABCpdf8.Internal {
	internal static class Log {
		private const int MaxErrors = 15;
		private static EventLog sEventLog = null;
		private static List<string> sErrorList = new List<string>();

		private static object SyncRoot {
			get { return typeof(Log); }
		}

		public static void UniqueError(string inMsg) {
			UniqueError(inMsg, "");
		}

		public static void UniqueError(string inUniqueMsg, string inDescription) {
			int errCount;
			lock (SyncRoot) {
				errCount = sErrorList.Count;
				// Only inUniqueMsg is compared, so the same key with a different description is
				// dropped.
				if (sErrorList.Count >= MaxErrors || sErrorList.Contains(inUniqueMsg)) {
					return;
				}
				sErrorList.Add(inUniqueMsg);
			}
			Error(inUniqueMsg + inDescription);
			// errCount is the count before this add; with MaxErrors 15, the fifteenth distinct
			// message (errCount 14) also triggers the notice.
			if (errCount + 1 >= MaxErrors) {
				Error("Many errors have been raised. To avoid cluttering the Event Log no more will be recorded.");
			}
		}

		public static void Error(string inMsg) {
			WriteEntry(inMsg, EventLogEntryType.Error);
		}

		public static void Success(string inMsg) {
			WriteEntry(inMsg, EventLogEntryType.SuccessAudit);
		}

		public static void ExceptionDetails(Exception e) {
			try {
				string msg = string.Format("{0} threw exception '{1}'.\r\n\r\n{2}", e.Source, e.Message, e.StackTrace);
				WriteEntry(msg, EventLogEntryType.Error);
			} catch { }
		}

		[EventLogPermission(SecurityAction.Assert, PermissionAccess = EventLogPermissionAccess.Write)]
		private static void WriteEntry(string inMsg, EventLogEntryType inType) {
			try {
				EventLog log = GetEventLog();
				log.WriteEntry(inMsg, inType);
			} catch { }
		}

		[EventLogPermission(SecurityAction.Assert, PermissionAccess = EventLogPermissionAccess.Write)]
		private static EventLog GetEventLog() {
			// The unlocked check is a fast path; the recheck under the lock ensures the source is
			// created and the log built only once.
			if (sEventLog != null) {
				return sEventLog;
			}
			lock (SyncRoot) {
				if (sEventLog != null) {
					return sEventLog;
				}
				string appName = "ImageGlue";
				bool hasSource;
				try {
					hasSource = EventLog.SourceExists(appName);
				} catch (SecurityException) {
					hasSource = false;
				}
				if (!hasSource) {
					EventLog.CreateEventSource(appName, "Application");
				}
				sEventLog = new EventLog("Application", ".", appName);
			}
			return sEventLog;
		}
	}
}
