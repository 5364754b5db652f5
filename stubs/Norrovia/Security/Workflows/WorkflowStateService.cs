// Stand-in for the Norrovia host API: looks up workflow states (none are configured in the stand-in host unless it adds them).
using System.Collections.Generic;

namespace Norrovia.Security.Workflows
{
    public class WorkflowStateService
    {
        internal static readonly Dictionary<int, WorkflowState> States = new Dictionary<int, WorkflowState>();

        public WorkflowState GetById(int id)
        {
            return States.TryGetValue(id, out var state) ? state : null;
        }
    }
}
