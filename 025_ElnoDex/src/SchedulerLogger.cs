/*
 * Extends LoggerBase so that each event written through either Write overload is also passed to a
 * caller-supplied action as a scheduler log level, a fixed message kind, the rendered message and
 * the exception text. Both overloads call the base class first; a null action is replaced by a
 * no-op.
 */
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ElnoDex
{
    using Renraro.Logging;
    using Renraro.Scheduling;
    using Serilog.Events;

    public class SchedulerLogger<TLogger> : LoggerBase<TLogger>
    {
        private static void voidLog(LogLevel logLevel, LogMessageKind kind, string message, string details)
        {
            //Do nothing
        }

        private readonly LogMessageKind _logMessageKind;
        private readonly Action<LogLevel, LogMessageKind, string, string> _schedulerLogFunc;

        public SchedulerLogger(LogMessageKind logMessageKind, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            _logMessageKind = logMessageKind;
            // The no-op fallback lets writeSchedulerLog invoke the action without a null check.
            _schedulerLogFunc = doLog ?? voidLog;
        }

        public override void Write(LogEvent logEvent)
        {
            base.Write(logEvent);

            writeSchedulerLog(logEvent);
        }

        public override void Write(LogEventLevel level, Exception exception, string messageTemplate, params object[] propertyValues)
        {
            base.Write(level, exception, messageTemplate, propertyValues);

            // A disabled level or a null template forwards nothing, though the base call above has
            // already run.
            bool enabled = IsEnabled(level);
            if (!enabled) return;
            if (messageTemplate == null) return;

            // An array whose runtime type is not exactly object[], such as a string[] passed as
            // the params argument, is wrapped so it binds as one property instead of being spread.
            if (propertyValues != null
                && propertyValues.GetType() != typeof(object[]))
            {
                propertyValues = new object[] { propertyValues };
            }

            var now = DateTimeOffset.Now;

            MessageTemplate parsedTemplate;
            IEnumerable<LogEventProperty> boundProperties;
            // The event is built and forwarded only when binding succeeds; trace and span ids come
            // from Activity.Current when one exists.
            if (BindMessageTemplate(messageTemplate, propertyValues,
                out parsedTemplate, out boundProperties))
            {
                var activity = Activity.Current;

                var logEvent = new LogEvent(
                    now,
                    level,
                    exception,
                    parsedTemplate,
                    boundProperties,
                    activity != null ? activity.TraceId : default,
                    activity != null ? activity.SpanId : default);

                writeSchedulerLog(logEvent);
            }
        }

        private void writeSchedulerLog(LogEvent logEvent)
        {
            if (logEvent == null) return;

            _schedulerLogFunc.Invoke(getLogLevel(logEvent), _logMessageKind,
                    logEvent.RenderMessage(), logEvent.Exception?.ToString());
        }

        private static LogLevel getLogLevel(LogEvent logEvent)
        {
            switch (logEvent.Level)
            {
                case LogEventLevel.Information:
                    return LogLevel.Info20;
                case LogEventLevel.Warning:
                    return LogLevel.Warning30;
                case LogEventLevel.Error:
                case LogEventLevel.Fatal:
                    return LogLevel.Error40;
                case LogEventLevel.Verbose:
                case LogEventLevel.Debug:
                    return LogLevel.Verbose10;
                // Any other level maps to the enum's default value.
                default: return default(LogLevel);
            }
        }

    }
}
