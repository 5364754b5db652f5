/*
 * Declares an exception type that callers can catch apart from others, with optional message and
 * inner cause.
 */
using System;

namespace Renraro.Model
{
    public class FeatureDataImportParamsException : Exception
    {
        public FeatureDataImportParamsException()
        {
        }

        public FeatureDataImportParamsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Passes both arguments to Exception, keeping the original failure as InnerException.
        /// </summary>
        public FeatureDataImportParamsException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
