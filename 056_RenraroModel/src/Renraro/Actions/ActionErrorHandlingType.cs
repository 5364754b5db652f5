/*
 * Error handling choices for action commands, implicit values 0 to 4, with Stop as default.
 */
namespace Renraro.Actions
{
    public enum ActionErrorHandlingType
    {
        Stop,
        ProceedOnError,
        ExecuteActionOnErrorAndProceed,
        ExecuteActionOnErrorAndStop,
        ExecuteActionOnErrorAtEndOfLoop
    }
}
