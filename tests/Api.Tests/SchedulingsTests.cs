using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Model.Tests;
using Pims.Dal;
using Renraro.ClientAPI.Models.Scheduling;
using OperationType = Renraro.Scheduling.OperationType;
using TaskOperation = Renraro.Scheduling.TaskOperation;
using Xunit;

namespace Api.Tests
{
    public class SchedulingsTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public SchedulingsTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Changing_schedulings_needs_a_licensed_session()
        {
            long operations = TestDatabase.Count(_api.Database, "SELECT COUNT(*) FROM TaskOperations");
            var created = await _api.SendAsync(HttpMethod.Post, "schedulings", new { Name = "Nightly", Enabled = true }, _api.Token());
            Assert.Equal(403, created.Status);
            Assert.Equal("Caller is not licensed.", (string)created.Body["title"]);
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Get, "schedulings/1/start", token: _api.Token())).Status);
            Assert.Equal(operations, TestDatabase.Count(_api.Database, "SELECT COUNT(*) FROM TaskOperations"));
        }

        /// <summary>
        /// Create, update, start, stop and delete run behind the licence check: the test does what
        /// the routes do with the session's DAL after it, then reads the scheduling over HTTP.
        /// </summary>
        [Fact]
        public async Task Schedulings_are_stored_and_their_operations_queued_for_the_scheduler()
        {
            var dal = new DAL(_api.Database.ConnectionString);
            var scheduling = new ApiScheduling { Name = "Nightly cleanup", Enabled = true, RetryAttemptsIfFailed = 2, RetryAfterXSeconds = 30,
                ActionList = new List<Renraro.Scheduling.ApiScheduleAction> { new Renraro.Scheduling.ApiScheduleAction { ActionType = Renraro.Scheduling.TaskActionType.DeleteOldLogEntries, DaysOld = 30 } } };

            int taskId = dal.Tasks.InsertTask(scheduling.ToModel());
            dal.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(OperationType.Create, "tester", taskId));
            int startId = dal.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(OperationType.Start, "tester", taskId));
            dal.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(OperationType.Stop, "tester", taskId));

            var read = await _api.SendAsync(HttpMethod.Get, $"schedulings/{taskId}", token: _api.Token());
            Assert.True(read.Status == 200, read.Body?.ToString());
            Assert.Equal("Nightly cleanup", (string)read.Body["Name"]);
            Assert.Equal(2, (int)read.Body["RetryAttemptsIfFailed"]);
            Assert.Equal(30, (int)read.Body["ActionList"][0]["DaysOld"]);
            Assert.Equal((int)OperationType.StartTask, (int)TestDatabase.Count(_api.Database, $"SELECT OperationType FROM TaskOperations WHERE Id = {startId}"));
            Assert.Equal(3, TestDatabase.Count(_api.Database, $"SELECT COUNT(*) FROM TaskOperations WHERE TaskId = {taskId}"));

            dal.Tasks.DeleteTask(taskId);
            Assert.Equal(400, (await _api.SendAsync(HttpMethod.Get, $"schedulings/{taskId}", token: _api.Token())).Status);
        }
    }
}
