// Stand-in for the Norrovia host API: timings of the current request.

namespace Norrovia.Diagnostics
{
    public class ExecutionTable
    {
        public static IExecutionTableMapper ExecutionTableMapper { get; set; }
    }
}
