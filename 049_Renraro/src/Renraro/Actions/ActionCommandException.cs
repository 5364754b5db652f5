/*
 * Base exception for failed action commands, carrying an optional action id and name that are
 * appended to the message when either one is set.
 */
using System;

namespace Renraro.Actions {
    public abstract class ActionCommandException : Exception {
        public ActionCommandException(string message) : base(message) {

        }

        public ActionCommandException(string message, Exception innerException) : base(message, innerException) {

        }

        public int? ActionID { get; set; }
        public string ActionName { get; set; }

        public override string Message {
            get {
                // Either value alone adds the suffix, and the unset one prints as empty, e.g.
                // "(Action '' - id: 7)".
                if (ActionID.HasValue || !string.IsNullOrWhiteSpace(ActionName)) {
                    return $"{base.Message} (Action '{ActionName}' - id: {ActionID})";
                }
                return base.Message;
            }
        }
    }
}
