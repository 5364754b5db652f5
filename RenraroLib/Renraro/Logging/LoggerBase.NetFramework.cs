#if NETFRAMEWORK
using System;
using System.Collections.Generic;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace Renraro.Logging
{
    /// <summary>
    /// On .NET Framework Serilog's ILogger has no default interface members: these give them as
    /// .NET 10 does, every write going through <see cref="Write(LogEventLevel, Exception, string, object[])"/>.
    /// </summary>
    public abstract partial class LoggerBase<TLogger>
    {
        private void Write(LogEventLevel level, Exception exception, string messageTemplate)
        {
            Write(level, exception, messageTemplate, Array.Empty<object>());
        }

        private void Write<T0>(LogEventLevel level, Exception exception, string messageTemplate, T0 propertyValue0)
        {
            Write(level, exception, messageTemplate, new object[] { propertyValue0 });
        }

        private void Write<T0, T1>(LogEventLevel level, Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
        {
            Write(level, exception, messageTemplate, new object[] { propertyValue0, propertyValue1 });
        }

        private void Write<T0, T1, T2>(LogEventLevel level, Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            Write(level, exception, messageTemplate, new object[] { propertyValue0, propertyValue1, propertyValue2 });
        }

        private ILogger enriched(Func<LoggerConfiguration, LoggerConfiguration> enrich)
        {
            return enrich(new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Logger(this)).CreateLogger();
        }

        ILogger ILogger.ForContext(ILogEventEnricher enricher) => enriched(c => c.Enrich.With(enricher));
        ILogger ILogger.ForContext(IEnumerable<ILogEventEnricher> enrichers) => enriched(c => c.Enrich.With(new List<ILogEventEnricher>(enrichers).ToArray()));
        ILogger ILogger.ForContext(string propertyName, object value, bool destructureObjects) => enriched(c => c.Enrich.WithProperty(propertyName, value, destructureObjects));
        ILogger ILogger.ForContext<TSource>() => ((ILogger)this).ForContext(typeof(TSource));
        ILogger ILogger.ForContext(Type source) => ((ILogger)this).ForContext(Constants.SourceContextPropertyName, source.FullName, false);

        bool ILogger.BindProperty(string propertyName, object value, bool destructureObjects, out LogEventProperty property) => _inner.BindProperty(propertyName, value, destructureObjects, out property);

        void ILogger.Write(LogEventLevel level, string messageTemplate) => Write(level, null, messageTemplate);
        void ILogger.Write<T>(LogEventLevel level, string messageTemplate, T propertyValue) => Write(level, null, messageTemplate, propertyValue);
        void ILogger.Write<T0, T1>(LogEventLevel level, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(level, null, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Write<T0, T1, T2>(LogEventLevel level, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(level, null, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Write(LogEventLevel level, string messageTemplate, params object[] propertyValues) => Write(level, null, messageTemplate, propertyValues);
        void ILogger.Write(LogEventLevel level, Exception exception, string messageTemplate) => Write(level, exception, messageTemplate);
        void ILogger.Write<T>(LogEventLevel level, Exception exception, string messageTemplate, T propertyValue) => Write(level, exception, messageTemplate, propertyValue);
        void ILogger.Write<T0, T1>(LogEventLevel level, Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(level, exception, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Write<T0, T1, T2>(LogEventLevel level, Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(level, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);

        void ILogger.Verbose(string messageTemplate) => Write(LogEventLevel.Verbose, null, messageTemplate);
        void ILogger.Verbose<T>(string messageTemplate, T propertyValue) => Write(LogEventLevel.Verbose, null, messageTemplate, propertyValue);
        void ILogger.Verbose<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Verbose, null, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Verbose<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Verbose, null, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Verbose(string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Verbose, null, messageTemplate, propertyValues);
        void ILogger.Verbose(Exception exception, string messageTemplate) => Write(LogEventLevel.Verbose, exception, messageTemplate);
        void ILogger.Verbose<T>(Exception exception, string messageTemplate, T propertyValue) => Write(LogEventLevel.Verbose, exception, messageTemplate, propertyValue);
        void ILogger.Verbose<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Verbose, exception, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Verbose<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Verbose, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Verbose(Exception exception, string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Verbose, exception, messageTemplate, propertyValues);

        void ILogger.Debug(string messageTemplate) => Write(LogEventLevel.Debug, null, messageTemplate);
        void ILogger.Debug<T>(string messageTemplate, T propertyValue) => Write(LogEventLevel.Debug, null, messageTemplate, propertyValue);
        void ILogger.Debug<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Debug, null, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Debug<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Debug, null, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Debug(Exception exception, string messageTemplate) => Write(LogEventLevel.Debug, exception, messageTemplate);
        void ILogger.Debug<T>(Exception exception, string messageTemplate, T propertyValue) => Write(LogEventLevel.Debug, exception, messageTemplate, propertyValue);
        void ILogger.Debug<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Debug, exception, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Debug<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Debug, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Debug(Exception exception, string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Debug, exception, messageTemplate, propertyValues);

        void ILogger.Information(string messageTemplate) => Write(LogEventLevel.Information, null, messageTemplate);
        void ILogger.Information<T>(string messageTemplate, T propertyValue) => Write(LogEventLevel.Information, null, messageTemplate, propertyValue);
        void ILogger.Information<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Information, null, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Information<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Information, null, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Information(string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Information, null, messageTemplate, propertyValues);
        void ILogger.Information(Exception exception, string messageTemplate) => Write(LogEventLevel.Information, exception, messageTemplate);
        void ILogger.Information<T>(Exception exception, string messageTemplate, T propertyValue) => Write(LogEventLevel.Information, exception, messageTemplate, propertyValue);
        void ILogger.Information<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Information, exception, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Information<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Information, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Information(Exception exception, string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Information, exception, messageTemplate, propertyValues);

        void ILogger.Warning(string messageTemplate) => Write(LogEventLevel.Warning, null, messageTemplate);
        void ILogger.Warning<T>(string messageTemplate, T propertyValue) => Write(LogEventLevel.Warning, null, messageTemplate, propertyValue);
        void ILogger.Warning<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Warning, null, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Warning<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Warning, null, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Warning(string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Warning, null, messageTemplate, propertyValues);
        void ILogger.Warning(Exception exception, string messageTemplate) => Write(LogEventLevel.Warning, exception, messageTemplate);
        void ILogger.Warning<T>(Exception exception, string messageTemplate, T propertyValue) => Write(LogEventLevel.Warning, exception, messageTemplate, propertyValue);
        void ILogger.Warning<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Warning, exception, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Warning<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Warning, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Warning(Exception exception, string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Warning, exception, messageTemplate, propertyValues);

        void ILogger.Error(string messageTemplate) => Write(LogEventLevel.Error, null, messageTemplate);
        void ILogger.Error<T>(string messageTemplate, T propertyValue) => Write(LogEventLevel.Error, null, messageTemplate, propertyValue);
        void ILogger.Error<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Error, null, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Error<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Error, null, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Error(string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Error, null, messageTemplate, propertyValues);
        void ILogger.Error(Exception exception, string messageTemplate) => Write(LogEventLevel.Error, exception, messageTemplate);
        void ILogger.Error<T>(Exception exception, string messageTemplate, T propertyValue) => Write(LogEventLevel.Error, exception, messageTemplate, propertyValue);
        void ILogger.Error<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Error, exception, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Error<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Error, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Error(Exception exception, string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Error, exception, messageTemplate, propertyValues);

        void ILogger.Fatal(string messageTemplate) => Write(LogEventLevel.Fatal, null, messageTemplate);
        void ILogger.Fatal<T>(string messageTemplate, T propertyValue) => Write(LogEventLevel.Fatal, null, messageTemplate, propertyValue);
        void ILogger.Fatal<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Fatal, null, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Fatal<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Fatal, null, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Fatal(string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Fatal, null, messageTemplate, propertyValues);
        void ILogger.Fatal(Exception exception, string messageTemplate) => Write(LogEventLevel.Fatal, exception, messageTemplate);
        void ILogger.Fatal<T>(Exception exception, string messageTemplate, T propertyValue) => Write(LogEventLevel.Fatal, exception, messageTemplate, propertyValue);
        void ILogger.Fatal<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1) => Write(LogEventLevel.Fatal, exception, messageTemplate, propertyValue0, propertyValue1);
        void ILogger.Fatal<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) => Write(LogEventLevel.Fatal, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        void ILogger.Fatal(Exception exception, string messageTemplate, params object[] propertyValues) => Write(LogEventLevel.Fatal, exception, messageTemplate, propertyValues);
    }
}
#endif
