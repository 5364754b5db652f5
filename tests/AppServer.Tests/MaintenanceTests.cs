using System;
using Npgsql;
using JobStatus = Renraro.JobStatus;
using Xunit;

namespace AppServer.Tests
{
    public class MaintenanceTests
    {
        /// <summary>
        /// Completed jobs and log entries older than Log_DeleteCompletedJobsAfter (30 days by default)
        /// go at the first pass; newer ones and running jobs stay. The server's own log is flushed to JobLog.
        /// </summary>
        [Fact]
        public void MaintenanceTaskFlushesTheLogAndDeletesOldCompletedJobsAndLogEntries()
        {
            using var host = new ApplicationServerHost("renraro_test_appserver_cleanup", prepareDatabase: connectionString => execute(connectionString,
                @"INSERT INTO Jobs (Id, Name, Status, Completed, ActionList) VALUES
                    (1, 'old', @succeed, now() - interval '40 days', '[]'), (2, 'old failed', @failed, now() - interval '40 days', '[]'),
                    (3, 'recent', @succeed, now() - interval '2 days', '[]'), (4, 'running', @running, NULL, '[]');
                  INSERT INTO JobLog (Timestamp, Source, LogLevel, LogMessageKind, Message) VALUES
                    (now() - interval '40 days', 0, 3, 'Old', 'old'), (now() - interval '2 days', 0, 3, 'Recent', 'recent');"));
            var connection = host.ConnectionString.ConnectionString;

            for (int i = 0; i < 50 && count(connection, "SELECT count(*) FROM JobLog WHERE LogMessageKind = 'BCKG_MaintenanceTaskStarted'") == 0; i++)
                System.Threading.Thread.Sleep(200);

            Assert.Equal(1, count(connection, "SELECT count(*) FROM JobLog WHERE LogMessageKind = 'BCKG_MaintenanceTaskStarted'"));
            Assert.Equal("3,4", string.Join(",", host.Jobs.GetById(3)?.Id, host.Jobs.GetById(4)?.Id));
            Assert.Equal(0, count(connection, "SELECT count(*) FROM Jobs WHERE Id IN (1, 2)"));
            Assert.Equal(0, count(connection, "SELECT count(*) FROM JobLog WHERE LogMessageKind = 'Old'"));
            Assert.Equal(1, count(connection, "SELECT count(*) FROM JobLog WHERE LogMessageKind = 'Recent'"));
        }

        static long count(string connectionString, string sql)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            return (long)command.ExecuteScalar();
        }

        static void execute(string connectionString, string sql)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            command.Parameters.AddWithValue("succeed", (int)JobStatus.Succeed);
            command.Parameters.AddWithValue("failed", (int)JobStatus.Failed);
            command.Parameters.AddWithValue("running", (int)JobStatus.Running);
            command.ExecuteNonQuery();
        }
    }
}
