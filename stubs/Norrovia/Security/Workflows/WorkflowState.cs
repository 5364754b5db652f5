// Stand-in for the Norrovia host API: a state of a workflow.

namespace Norrovia.Security.Workflows
{
    public class WorkflowState
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
