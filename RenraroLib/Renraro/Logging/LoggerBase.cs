using System;
using System.Collections.Generic;
using Serilog;
using Serilog.Events;

namespace Renraro.Logging
{
    /// <summary>
    /// A Serilog logger for <typeparamref name="TLogger"/> whose writes derived loggers can
    /// intercept; by default every event goes to the factory's logger for that class.
    /// </summary>
    public abstract partial class LoggerBase<TLogger> : ILogger
    {
        private readonly ILogger _inner = LoggerFactory.Instance.CreateLogger<TLogger>();

        /// <summary>The factory's logger for the class, for derived loggers that write events themselves.</summary>
        protected ILogger _innerLogger => _inner;

        public virtual void Write(LogEvent logEvent)
        {
            _inner.Write(logEvent);
        }

        public virtual void Write(LogEventLevel level, Exception exception, string messageTemplate, params object[] propertyValues)
        {
            _inner.Write(level, exception, messageTemplate, propertyValues);
        }

        public void Debug(string messageTemplate, params object[] propertyValues)
        {
            Write(LogEventLevel.Debug, null, messageTemplate, propertyValues);
        }

        public bool IsEnabled(LogEventLevel level)
        {
            return _inner.IsEnabled(level);
        }

        public bool BindMessageTemplate(string messageTemplate, object[] propertyValues, out MessageTemplate parsedTemplate, out IEnumerable<LogEventProperty> boundProperties)
        {
            return _inner.BindMessageTemplate(messageTemplate, propertyValues, out parsedTemplate, out boundProperties);
        }
    }
}
