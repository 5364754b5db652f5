/*
 * String constants naming the fields of an action map entry; each constant's value is spelled
 * exactly like its identifier, so nameof and the constant give the same text.
 */
namespace Renraro.Actions
{
    public static class ActionMapName
    {
        public const string From = "From";
        public const string To = "To";
        public const string Command = "Command";
        public const string ExecuteAction = "ExecuteAction";
        public const string ExecuteAction_ID = "ExecuteAction_ID";
        public const string ExecuteScript = "ExecuteScript";
        public const string Note = "Note";
        public const string Title = "Title";
        public const string Ignore = "Ignore";
    }
}
