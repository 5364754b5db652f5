/*
 * Exception type with no state beyond what Exception already provides.
 */
using System;

namespace Renraro.Model
{
    public class FeatureDataImportColumnMappingException : Exception
    {
        public FeatureDataImportColumnMappingException() { }
        public FeatureDataImportColumnMappingException(string message) : base(message) { }
        /// <summary>
        /// The wrapping form keeps the underlying error reachable through InnerException.
        /// </summary>
        public FeatureDataImportColumnMappingException(string message, Exception inner) : base(message, inner) { }
    }
}
