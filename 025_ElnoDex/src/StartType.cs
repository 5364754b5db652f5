/*
 * Distinguishes a task run started by the schedule from one started manually.
 */
namespace ElnoDex
{
    public enum StartType
    {
        Scheduled,
        Manual,
    }
}
