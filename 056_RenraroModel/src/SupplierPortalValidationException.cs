using System;

namespace Renraro.Model
{
    /// <summary>
    /// Exception that indicates that there is a validation-rule violation.
    /// </summary>
    public class SupplierPortalValidationException : Exception
    {
        public SupplierPortalValidationException()
        {

        }
        public SupplierPortalValidationException(string message) : base(message)
        {

        }
        /// <summary>
        /// Keeps the underlying failure as InnerException so callers can still see its cause.
        /// </summary>
        public SupplierPortalValidationException(string message, Exception inner) : base(message, inner)
        {

        }
    }
}
