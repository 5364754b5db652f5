using System;
using System.Collections.Generic;
using System.Threading;
using Npgsql;
using Renraro.Data;
using Serilog;

namespace Pims.DbMaintenanceUtility
{
    /// <summary>
    /// Updates the statistics of every table that has an index (PostgreSQL's ANALYZE works per
    /// table, and samples by the statistics target rather than a percentage). Every table is tried;
    /// any failure fails the run at the end.
    /// </summary>
    public static class UpdateStatisticsUtility
    {
        const string tableLookupSql =
            "SELECT DISTINCT t.oid::regclass::text AS TableName FROM pg_index x JOIN pg_class t ON t.oid = x.indrelid " +
            "JOIN pg_namespace n ON n.oid = t.relnamespace AND n.nspname NOT IN ('pg_catalog', 'information_schema', 'pg_toast') ORDER BY TableName";

        public static void UpdateStatistics(UpdateStatisticsParameters parameters, ILogger logger, IRenraroConnectionStringSettings connectionString, CancellationToken token)
        {
            logger.Debug("Connecting to Database");
            using var connection = new NpgsqlConnection(connectionString.ConnectionString);
            connection.Open();
            token.ThrowIfCancellationRequested();

            logger.Debug("Getting the indexed tables");
            var tables = new List<string>();
            using (var command = new NpgsqlCommand(tableLookupSql, connection))
            {
                command.CommandTimeout = parameters.CommandTimeout;
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    tables.Add(reader.GetString(0));
                }
            }

            var failures = new List<Exception>();
            foreach (var table in tables)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    logger.Information("Calling ANALYZE ON TABLE {Table} (Timeout {Timeout})", table, parameters.CommandTimeout);
                    // TableName is the table's schema-qualified, quoted name as PostgreSQL prints it.
                    using var command = new NpgsqlCommand($"ANALYZE {table}", connection);
                    command.CommandTimeout = parameters.CommandTimeout;
                    command.ExecuteNonQuery();
                }
                catch (Exception exception) when (!(exception is OperationCanceledException))
                {
                    failures.Add(exception);
                    logger.Warning(exception, "Error calling ANALYZE ON TABLE {Table}", table);
                }
            }

            if (failures.Count > 0)
            {
                throw new AggregateException($"{failures.Count} out of {tables.Count} tables failed to have their statistics updated. Check log for details.", failures);
            }
            logger.Information("Successfully Updated Statistics for all {Count} tables.", tables.Count);
        }
    }
}
