using System;
using System.Collections.Generic;
using System.Threading;
using Npgsql;
using Renraro.Data;
using Serilog;

namespace Pims.DbMaintenanceUtility
{
    /// <summary>
    /// Reorganizes or rebuilds the database's B-tree indexes by their leaf fragmentation
    /// (PostgreSQL's pgstatindex, extension pgstattuple): an index of at most LeastPageCount pages
    /// is left alone; otherwise below the reorganize threshold nothing is done, below the rebuild
    /// threshold it is reindexed concurrently (online, like a reorganize), else reindexed. Any failed
    /// index fails the run after all were tried.
    /// </summary>
    public static class RebuildIndicesUtility
    {
        const string indexLookupSql =
            "SELECT t.relname AS TableName, i.oid::regclass::text AS IndexName, coalesce(s.leaf_fragmentation, 0), " +
            "pg_relation_size(i.oid) / current_setting('block_size')::int " +
            "FROM pg_index x JOIN pg_class i ON i.oid = x.indexrelid JOIN pg_class t ON t.oid = x.indrelid " +
            "JOIN pg_am a ON a.oid = i.relam AND a.amname = 'btree' " +
            "JOIN pg_namespace n ON n.oid = i.relnamespace AND n.nspname NOT IN ('pg_catalog', 'information_schema', 'pg_toast') " +
            "CROSS JOIN LATERAL pgstatindex(i.oid::regclass) s ORDER BY TableName, IndexName";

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
                // IndexName is the index's schema-qualified, quoted name as PostgreSQL prints it.
                var statement = operation == "REORGANIZE" ? $"REINDEX INDEX CONCURRENTLY {index.IndexName}" : $"REINDEX INDEX {index.IndexName}";
                if (operation == null)
                {
                    logger.Debug("No need to REBUILD/REORGANIZE {Index} (fragmentation {Fragmentation:0.00}%, {Pages} pages)", description, index.Fragmentation, index.PageCount);
                    untouched++;
                    continue;
                }
                try
                {
                    logger.Information("Calling {Operation} ON {Index} (Timeout {Timeout})", operation, description, parameters.CommandTimeout);
                    using var command = new NpgsqlCommand(statement, connection);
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
