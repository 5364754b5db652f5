/*
 * Serilog logger that also copies each event into a job log proxy, tagged with the LogMessageKind
 * given at construction. Serilog levels are mapped onto the job LogLevel, and the proxy receives
 * the rendered message text rather than the template.
 */
using Renraro.Jobs;
using Renraro.JobsUtil;
using Renraro.Logging;
using Serilog;
using Serilog.Events;
using System;
using System.Diagnostics;

namespace Renraro.ApplicationServer
{
	internal class JobLogProxyLogger<TLogger> : LoggerBase<TLogger>
	{
		private readonly IJobLogProxy _jobLogProxy;
		private readonly LogMessageKind _logMessageKind;

		public JobLogProxyLogger(IJobLogProxy jobLogProxy, LogMessageKind logMessageKind)
		{
			_jobLogProxy = jobLogProxy;
			_logMessageKind = logMessageKind;
		}

		public override void Write(LogEvent logEvent)
		{
			base.Write(logEvent);
			writeJobLog(logEvent);
		}

		/// <summary>
		/// Disabled levels and null templates are dropped. Otherwise the event is built here, with
		/// the current Activity's trace and span ids or default ids when no Activity exists.
		/// </summary>
		public override void Write(LogEventLevel level, Exception exception, string messageTemplate, params object[] propertyValues)
		{
			if (!IsEnabled(level)) return;
			if (messageTemplate == null) return;

			// Catch a common pitfall when a single non-object array is cast to object[]
			if (propertyValues != null && propertyValues.GetType() != typeof(object[]))
				propertyValues = new object[] { propertyValues };

			var logTime = DateTimeOffset.Now;

			// If the template and values cannot be bound, nothing is written.
			if (BindMessageTemplate(messageTemplate, propertyValues, out var parsedTemplate, out var boundProperties))
			{
				var currentActivity = System.Diagnostics.Activity.Current;
				var logEvent = new LogEvent(
					logTime,
					level,
					exception,
					parsedTemplate,
					boundProperties,
					currentActivity?.TraceId ?? default,
					currentActivity?.SpanId ?? default);
				writeJobLog(logEvent);
			}
		}

		/// <summary>
		/// Each event goes to the inner logger when one is set, then to the proxy; a null event is
		/// ignored.
		/// </summary>
		private void writeJobLog(LogEvent logEvent)
		{
			if(logEvent == null)
				return;

			if(_innerLogger != null)
			{
				_innerLogger.Write(logEvent);
			}

			if(_jobLogProxy != null)
			{
				_jobLogProxy.Log(getLogLevel(logEvent), _logMessageKind, logEvent.RenderMessage(), null);
			}
		}

		/// <summary>
		/// Verbose and Debug both map to Debug, and Error and Fatal both map to Error; any other
		/// value becomes None.
		/// </summary>
		private static LogLevel getLogLevel(LogEvent logEvent)
		{
			switch (logEvent.Level)
			{
				case LogEventLevel.Information:
					return LogLevel.Information;
				case LogEventLevel.Warning:
					return LogLevel.Warning;
				case LogEventLevel.Error:
				case LogEventLevel.Fatal:
					return LogLevel.Error;
				case LogEventLevel.Verbose:
				case LogEventLevel.Debug:
					return LogLevel.Debug;
				default:
					return LogLevel.None;
			}
		}
	}
}
