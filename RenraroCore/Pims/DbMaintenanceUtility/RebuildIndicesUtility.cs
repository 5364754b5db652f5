using System;
using System.Collections.Generic;
using System.Threading;
using Npgsql;
using Renraro.Data;
using Serilog;

namespace Pims.DbMaintenanceUtility
{
    /// <summary>
    /// Reorganizes or rebuilds the database's indexes by their fragmentation (SQL Server, T-SQL):
    /// an index of at most LeastPageCount pages is left alone; otherwise below the reorganize
    /// threshold nothing is done, below the rebuild threshold it is reorganized, else rebuilt. Any
    /// failed index fails the run after all were tried.
    /// </summary>
    public static class RebuildIndicesUtility
    {
        const string indexLookupSql =
            "SELECT OBJECT_NAME(ips.object_id) AS TableName, i.name AS IndexName, ips.avg_fragmentation_in_percent, ips.page_count " +
            "FROM sys.dm_db_index_physical_stats(DB_ID(), NULL, NULL, NULL, 'LIMITED') ips " +
            "JOIN sys.indexes i ON i.object_id = ips.object_id AND i.index_id = ips.index_id " +
            "WHERE i.name IS NOT NULL ORDER BY TableName, IndexName";

        public static void RebuildIndices(RebuildIndexParameters parameters, ILogger logger, IRenraroConnectionStringSettings connectionString, CancellationToken token)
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
                    indices.Add(new IndexInfo { TableName = reader.GetString(0), IndexName = reader.GetString(1), Fragmentation = reader.GetDouble(2), PageCount = reader.GetInt64(3) });
                }
            }

            int reorganized = 0, rebuilt = 0, untouched = 0, failed = 0;
            foreach (var index in indices)
            {
                token.ThrowIfCancellationRequested();
                var description = $"INDEX {index.IndexName} ON TABLE {index.TableName}";
                var operation = index.PageCount <= parameters.LeastPageCount || index.Fragmentation < parameters.ReorganizeFragmentationPercentage ? null
                    : index.Fragmentation < parameters.RebuildFragmentationPercentage ? "REORGANIZE" : "REBUILD";
                if (operation == null)
                {
                    logger.Debug("No need to REBUILD/REORGANIZE {Index} (fragmentation {Fragmentation:0.00}%, {Pages} pages)", description, index.Fragmentation, index.PageCount);
                    untouched++;
                    continue;
                }
                try
                {
                    logger.Information("Calling {Operation} ON {Index} (Timeout {Timeout})", operation, description, parameters.CommandTimeout);
                    using var command = new NpgsqlCommand($"ALTER INDEX [{index.IndexName.Replace("]", "]]")}] ON [{index.TableName.Replace("]", "]]")}] {operation}", connection);
                    command.CommandTimeout = parameters.CommandTimeout;
                    command.ExecuteNonQuery();
                    if (operation == "REBUILD") rebuilt++; else reorganized++;
                }
                catch (Exception exception) when (!(exception is OperationCanceledException))
                {
                    failed++;
                    logger.Error(exception, "Error calling {Operation} for {Index}", operation, description);
                }
            }

            if (failed > 0)
            {
                throw new Exception($"{failed} out of {failed + reorganized + rebuilt} indices failed to be REBUILD or REORGANIZED. Check log for details.");
            }
            logger.Information("Successfully REORGANIZED {Reorganized} and REBUILT {Rebuilt} indices; {Untouched} indices were not handled.", reorganized, rebuilt, untouched);
        }
    }
}
