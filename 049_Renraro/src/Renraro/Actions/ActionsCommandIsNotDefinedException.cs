using System;

namespace Renraro.Actions {
    /// <summary>A command kind has no definition in the actions engine.</summary>
    public class ActionsCommandIsNotDefinedException : ActionCommandException {
        public ActionsCommandIsNotDefinedException(string message) : base(message) {

        }

        public ActionsCommandIsNotDefinedException(string message, Exception innerException) : base(message, innerException) {

        }
    }
}
