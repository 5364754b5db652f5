using System;

namespace Renraro.Model
{
    /// <summary>
    /// Exception that indicates that there is a validation-rule violation in a dashboard.
    /// </summary>
    public class DashboardValidationException : Exception
    {
        public DashboardValidationException(string message) : base(message)
        {
        }
    }
}
