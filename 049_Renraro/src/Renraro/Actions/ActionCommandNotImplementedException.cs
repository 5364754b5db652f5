using System;

namespace Renraro.Actions {
    /// <summary>The action command does not exist (or its kind is not implemented).</summary>
    public class ActionCommandNotImplementedException : ActionCommandException {
        public ActionCommandNotImplementedException(string message) : base(message) {

        }

        public ActionCommandNotImplementedException(string message, Exception innerException) : base(message, innerException) {

        }
    }
}
