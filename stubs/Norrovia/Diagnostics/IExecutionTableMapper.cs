// Stand-in for the Norrovia host API: supplies the execution table of the current request.

namespace Norrovia.Diagnostics
{
    public interface IExecutionTableMapper
    {
        ExecutionTable GetExecutionTable();
    }
}
