using System;
using System.Linq;
using System.Threading;
using Pims.Dal;
using Renraro.Data;
using Xunit;

namespace Scheduler.Tests
{
    /// <summary>
    /// What the delete-old-log-entries task does once its session is open (the task opens it
    /// itself, and the licence check refuses it): the log tables' entries older than the cutoff go,
    /// with the binaries only they referred to.
    /// </summary>
    public class DeleteOldLogEntriesTests : IDisposable
    {
        readonly RenraroConnectionStringSettings connectionString = TestDatabase.Create();

        public void Dispose() => TestDatabase.Drop(connectionString);

        [Fact]
        public void OldEntriesGoAndTheirBinariesUnlessANewerEntryStillRefersToThem()
        {
            var ses = new TestSession(connectionString.ConnectionString);
            Guid onlyOld = Guid.NewGuid(), shared = Guid.NewGuid();
            ses.DAL.Binaries.SaveBinaryData(onlyOld, "old.png", new byte[] { 1 });
            ses.DAL.Binaries.SaveBinaryData(shared, "shared.png", new byte[] { 2 });
            TestDatabase.Execute(connectionString, @"INSERT INTO ItemsLog (Timestamp, ItemId, BinaryId) VALUES
                    (now() - interval '40 days', 1, @onlyOld), (now() - interval '40 days', 1, @shared), (now() - interval '2 days', 1, @shared), (now() - interval '40 days', 2, NULL);
                INSERT INTO SpecsLog (Timestamp, FeatureId) VALUES (now() - interval '40 days', 1), (now() - interval '2 days', 1);",
                ("onlyOld", onlyOld), ("shared", shared));

            // The task's step with its session (DaysOld 30).
            var deleted = ses.DAL.Log.DoDeleteLogEntriesBeforeDate(DateTime.Now.AddDays(-30), 30, _ => { }, CancellationToken.None);

            Assert.Equal("Logs 3, Specs 1, Binaries 1", string.Join(", ", deleted.Select(t => $"{t.TableInfoType} {t.TotalEntriesDeleted}")));
            Assert.Equal(1, TestDatabase.Count(connectionString, "SELECT count(*) FROM ItemsLog"));
            Assert.Equal(1, TestDatabase.Count(connectionString, "SELECT count(*) FROM SpecsLog"));
            Assert.Null(ses.DAL.Binaries.GetBinaryData(onlyOld));
            Assert.NotNull(ses.DAL.Binaries.GetBinaryData(shared));
        }
    }
}
