using System;

namespace Renraro.Actions {
    /// <summary>The action parameter does not exist.</summary>
    public class ActionParameterNotImplementedException : ActionCommandException {
        public ActionParameterNotImplementedException(string message) : base(message) {

        }

        public ActionParameterNotImplementedException(string message, Exception innerException) : base(message, innerException) {

        }
    }
}
