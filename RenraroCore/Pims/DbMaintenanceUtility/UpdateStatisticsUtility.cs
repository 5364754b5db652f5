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
        const string indexLookupSql =
            "SELECT DISTINCT t.oid::regclass::text AS TableName, '' FROM pg_index x JOIN pg_class t ON t.oid = x.indrelid " +
            "JOIN pg_namespace n ON n.oid = t.relnamespace AND n.nspname NOT IN ('pg_catalog', 'information_schema', 'pg_toast') ORDER BY TableName";

        public static void UpdateStatistics(UpdateStatisticsParameters parameters, ILogger logger, IRenraroConnectionStringSettings connectionString, CancellationToken token)
        {
            logger.Debug("Connecting to Database");
            using var connection = new NpgsqlConnection(connectionString.ConnectionString);
            connection.Open();
            token.ThrowIfCancellationRequested();

            logger.Debug("Getting index information");
            var indices = new List<IndexInfo>();
            using (var command = new NpgsqlCommand(indexLookupSql, connection))
            {
                command.CommandTimeout = parameters.CommandTimeout;
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    indices.Add(new IndexInfo { TableName = reader.GetString(0), IndexName = reader.GetString(1) });
                }
            }

            var failures = new List<Exception>();
            foreach (var index in indices)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    logger.Information("Calling ANALYZE ON TABLE {Table} (Timeout {Timeout})", index.TableName, parameters.CommandTimeout);
                    // TableName is the table's schema-qualified, quoted name as PostgreSQL prints it.
                    using var command = new NpgsqlCommand($"ANALYZE {index.TableName}", connection);
                    command.CommandTimeout = parameters.CommandTimeout;
                    command.ExecuteNonQuery();
                }
                catch (Exception exception) when (!(exception is OperationCanceledException))
                {
                    failures.Add(exception);
                    logger.Warning(exception, "Error calling ANALYZE ON TABLE {Table}", index.TableName);
                }
            }

            if (failures.Count > 0)
            {
                throw new AggregateException($"{failures.Count} out of {indices.Count} tables failed to have their statistics updated. Check log for details.", failures);
            }
            logger.Information("Successfully Updated Statistics for all {Count} tables.", indices.Count);
        }
    }
}
