using System;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Logging;

namespace Norrovia.Scheduling.Providers.RunSqlAddIn
{
    /// <summary>
    /// Scheduled task add-in that executes a configured SQL query.
    /// </summary>
    [AddInName(".RunSqlAddIn"), 
    AddInLabel("Run SQL add-in"), 
    AddInDescription("Execute SQL scheduled task add-in"),
    AddInIgnore(false)]
    public class RunSqlAddIn : BaseScheduledTaskAddIn
    {

        /// <summary>
        /// Gets or sets the SQL query to execute.
        /// </summary>
        /// <value>The SQL query.</value>
        [AddInParameter("SQL Query"), AddInParameterEditor(typeof(Norrovia.Extensibility.Editors.TextParameterEditor), "inputClass=NewUIinput;TextArea=True;style=height:60px;")]
        public string SqlQuery { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to log debugging information.
        /// </summary>
        /// <value><fc>true</fc> if debugging info should be logged; otherwise, <fc>false</fc>.</value>
        [AddInParameter("Log debugging info"), AddInParameterEditor(typeof(YesNoParameterEditor), "")]
        public bool LogDebugInfo { get; set; }


        /// <summary>
        /// Main method.
        /// </summary>
        /// <returns>True on success; otherwise, false.</returns>
        public override bool Run()
        {
            var logger = LogManager.Current.GetLogger("ScheduledTasks");

            // Only the catch block sets this to false.
            bool result = true;

            try
            {
                if (LogDebugInfo)
                {
                    // The null-conditional calls mean a missing task logger skips logging without
                    // failing the run.
                    logger?.Log($"Task {ScheduledTaskName} started.");
                    logger?.Log($"Start executing query: {SqlQuery}.");
                }

                // An empty or null query is not an error: nothing is executed and the run still
                // reports success.
                if (!string.IsNullOrEmpty(SqlQuery))
                {
                    // The query runs as given, with no parameters.
                    var rows = Norrovia.Data.Database.ExecuteNonQuery(SqlQuery);

                    if (LogDebugInfo)
                    {
                        logger?.Log($"Rows affected: {rows}.");
                    }
                }
            }
            catch (Exception e)
            {
                result = false;

                // The failure goes to two logs: the scheduled task log, which includes the query
                // text, and the system provider log keyed by this type's full name.
                logger?.Error($"Scheduled task failed on executing sql: {SqlQuery} with the message: {e.Message}.", e);

                LogManager.System.GetLogger("Provider", this.GetType().FullName).Error("Scheduled task failed on executing sql", e);
            }

            // The finish entry is written after the catch, so it is logged on failed runs too.
            if (LogDebugInfo)
            {
                logger?.Log($"Task {ScheduledTaskName} finished.");
            }

            return result;

        }
    }
}
