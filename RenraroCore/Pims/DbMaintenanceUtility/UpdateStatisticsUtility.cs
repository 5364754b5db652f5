using System;
using System.Collections.Generic;
using System.Threading;
using Npgsql;
using Renraro.Data;
using Serilog;

namespace Pims.DbMaintenanceUtility
{
    /// <summary>
    /// Updates the statistics of every index of the database (SQL Server, T-SQL) with the sample
    /// percentage. Every index is tried; any failure fails the run at the end.
    /// </summary>
    public static class UpdateStatisticsUtility
    {
        const string indexLookupSql =
            "SELECT OBJECT_NAME(i.object_id) AS TableName, i.name AS IndexName FROM sys.indexes i " +
            "WHERE i.name IS NOT NULL AND OBJECTPROPERTY(i.object_id, 'IsUserTable') = 1 ORDER BY TableName, IndexName";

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
                    logger.Information("Calling UPDATE STATISTICS for INDEX {Index} ON TABLE {Table} (Timeout {Timeout})", index.IndexName, index.TableName, parameters.CommandTimeout);
                    using var command = new NpgsqlCommand($"UPDATE STATISTICS [{index.TableName.Replace("]", "]]")}] [{index.IndexName.Replace("]", "]]")}] WITH SAMPLE {parameters.SamplePercentage} PERCENT", connection);
                    command.CommandTimeout = parameters.CommandTimeout;
                    command.ExecuteNonQuery();
                }
                catch (Exception exception) when (!(exception is OperationCanceledException))
                {
                    failures.Add(exception);
                    logger.Warning(exception, "Error calling Update Statistics for INDEX {Index} ON TABLE {Table}", index.IndexName, index.TableName);
                }
            }

            if (failures.Count > 0)
            {
                throw new AggregateException($"{failures.Count} out of {indices.Count} indices failed to have their statistics updated. Check log for details.", failures);
            }
            logger.Information("Successfully Updated Statistics for all {Count} indices.", indices.Count);
        }
    }
}
