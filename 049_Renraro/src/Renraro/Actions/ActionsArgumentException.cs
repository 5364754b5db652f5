/*
 * Concrete action command exception for bad arguments, which keeps the base class's id and name
 * suffix on its message.
 */
using System;

namespace Renraro.Actions {
    public class ActionsArgumentException : ActionCommandException {
        public ActionsArgumentException(string message) : base(message) {

        }

        public ActionsArgumentException(string message, Exception innerException) : base(message, innerException) {

        }
    }
}
