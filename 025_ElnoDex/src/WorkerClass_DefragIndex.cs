/*
 * Declares two enums: how a task run was started, and which index maintenance operation to apply.
 */
using Renraro.DateTimeUtil;
using Renraro.Scheduling;
using Renraro.TraceLogging;
using Pims.Dal;
using static ElnoDex.TaskActionExtension;

namespace ElnoDex
{
    public enum StartType
    {
        Scheduled,
        Manual
    }
    public enum IndexOperation
    {
        DoNothing,
        Reorganize,
        Rebuild
    }
}
