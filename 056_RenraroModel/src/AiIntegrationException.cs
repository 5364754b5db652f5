/*
 * Declares an abstract base exception for AI integration failures and three concrete subclasses,
 * each of which only forwards its message to the base.
 */
using Renraro.Lib.Exceptions;
using Renraro.Localization;
using System;

namespace Renraro.Model
{
    /// <summary>
    /// Because it is abstract, it is never thrown itself, but catching it still catches all three
    /// subclasses below.
    /// </summary>
    abstract public class AiIntegrationException : Exception
    {
        public AiIntegrationException(string message) : base(message) { }
    }
    public class AiIntegrationValidateFeatureIdException : AiIntegrationException
    {
        public AiIntegrationValidateFeatureIdException(string message) : base(message) { }
    }
    public class AiIntegrationValidateOnlyStringException : AiIntegrationException
    {
        public AiIntegrationValidateOnlyStringException(string message) : base(message) { }
    }
    public class AiIntegrationValidateOnlyExplicitException : AiIntegrationException
    {
        public AiIntegrationValidateOnlyExplicitException(string message) : base(message) { }
    }
}
