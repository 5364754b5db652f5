using System.Collections.Generic;
using Pims.Dal.ActionsQueue;

namespace Pims.Dal
{
    public interface IActionsExecutionQueueLog
    {
        void BulkInsert(List<ActionsExecutionQueueLog> logEntries);

        int DeleteAllLogsOlderThanMaxDays(int maxDays, int chunkSize);

        List<ActionsExecutionQueueLog> GetByActionsExecutionQueueId(int actionsExecutionQueueId);
    }
}
