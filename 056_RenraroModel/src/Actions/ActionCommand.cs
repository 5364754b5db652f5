/*
 * A command element of an action. Its constructor tags it as ActionElementType.Command, and it
 * carries source and target strings, a script, ordered mappings and parameters, an optional action
 * to execute, and an error-handling choice with an optional fallback action. Every list starts
 * empty, so callers can add without null checks.
 */
using System.Collections.Generic;
using Renraro.Actions;

namespace Renraro.Model.Actions
{
    public class ActionCommand: ActionElementBase
    {
        public ActionCommand() : base(ActionElementType.Command) {}
        /// <summary>
        /// The private setter lets callers change the list's contents but never replace the list
        /// itself.
        /// </summary>
        public List<ActionErrorHandlingType> ValidOnErrors { get; private set; } = new List<ActionErrorHandlingType>();
        public ActionCommandType CommandType { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string ExecuteScript { get; set; }
        public List<ActionMapping> Mappings { get; set; } = new List<ActionMapping>();
        public int? ExecuteActionId { get; set; }
        public string ExecuteActionCaption { get; set; }
        public ActionErrorHandlingType OnError { get; set; }
        public int? OnErrorActionId { get; set; }
        public string OnErrorActionCaption { get; set; }
        public List<ActionParameter> Parameters { get; set; } = new List<ActionParameter>();
        public List<ActionParameterType> ValidParameters { get; private set; } = new List<ActionParameterType>();
    }
}
