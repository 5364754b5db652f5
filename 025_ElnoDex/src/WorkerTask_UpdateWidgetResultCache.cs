/*
 * Refreshes the cached result of one dashboard widget. It opens its own database session and
 * checks for cancellation once. It then loads the widget by the task's WidgetId and has the widget
 * rebuild its cache. Cancellation is not checked after the connection.
 */
using Pims;
using Renraro.Scheduling;
using System;
using System.Threading;

namespace ElnoDex
{
    class WorkerTask_UpdateWidgetResultCache
    {
        public static void DoWork(TaskAction taskAction, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetResultCache_GetingConnectionString, "Getting Connection String", null);
            string connectionString = ConnectionHelper.GetConnectionString();

            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetResultCache_ConnectingToDb, "Connecting to Database", null);
            SesInfo sesInfo = new SesInfo(useRenewableConnections: false);
            sesInfo.Connect(connectionString);
            token.ThrowIfCancellationRequested();

            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetResultCache_GetWidget, $"Get widget info for widgetId {taskAction.WidgetId}", null);
            // WidgetId must be set: .Value throws InvalidOperationException when it is null.
            var widget = sesInfo.DAL.DashboardWidgets.GetWidget(taskAction.WidgetId.Value, sesInfo);

            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetResultCache_UpdateCacheAndReloadData, $"Update cache for widgetId {taskAction.WidgetId}", null);
            // The same session is passed in so the widget reloads its data over this connection.
            widget.UpdateCacheAndReloadData(sesInfo);
            doLog(LogLevel.Debug, LogMessageKind.UpdateWidgetResultCache_UpdateCacheAndReloadData, $"Result cache updated for widgetId {taskAction.WidgetId}", null);

        }
    }
}
