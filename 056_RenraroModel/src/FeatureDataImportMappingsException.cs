/*
 * Declares an exception type that a catch clause can single out by type, offering the usual three
 * constructors.
 */
using System;

namespace Renraro.Model
{
    public class FeatureDataImportMappingsException : Exception
    {
        public FeatureDataImportMappingsException()
        {
        }

        public FeatureDataImportMappingsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public FeatureDataImportMappingsException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
