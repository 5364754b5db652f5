/*
 * Recomputes the cached result of one dashboard widget. It checks cancellation once, opens a
 * session and loads the widget whose id is in taskAction.WidgetId. It then asks
 * DashboardWidgetLogic to update the cache and reload the data. Everything runs synchronously on
 * the calling thread.
 */
using System;
using System.Threading;
using Renraro.Data;
using Renraro.Model;
using Pims;
using Pims.Dal.Dashboards;

using LogLevel = Renraro.Scheduling.LogLevel;
using LogMessageKind = Renraro.Scheduling.LogMessageKind;
using TaskAction = Renraro.Scheduling.TaskAction;

namespace ElnoDex.WorkerTasks
{
    internal static class WorkerTask_UpdateWidgetResultCache
    {
        public static void DoWork(TaskAction taskAction, CancellationToken token, Action<LogLevel, 
		    LogMessageKind, string, string> doLog)
        {
            // This is the only cancellation check; once loading starts, the work runs to
            // completion or failure.
            token.ThrowIfCancellationRequested();
            // Get Connectionstring info
            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetCache, $"Getting Connection String", null);
            IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

            // Login
            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetCacheConnecting, $"Connecting to Database", null);
            ISesInfo ses = SesInfoFactory.CreateSesInfo(connectionString);

            // Load the widget
            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetCacheGetWidget, $"Get widget info for widgetId {taskAction.WidgetId}", null);
            // The null-forgiving operator only silences the compiler; a null WidgetId still throws
            // InvalidOperationException from Value.
            IDashboardWidgetAdmin widget = ses.DAL.DashboardWidgets.GetWidget(taskAction.WidgetId!.Value, ses);

            // Update cache and reload data
            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetCacheUpdated, $"Update cache for widgetId {taskAction.WidgetId}", null);
            DashboardWidgetLogic.UpdateCacheAndReloadData(widget, ses);

            // Uses the same message kind as the line before it, so only the text tells the
            // "update" and "updated" lines apart.
            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetCacheUpdated, $"Result cache updated for widgetId {taskAction.WidgetId}", null);
        }
    }
}
