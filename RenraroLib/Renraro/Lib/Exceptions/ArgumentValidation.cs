using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>
    /// Guard clauses for method arguments.
    /// </summary>
    public static class ArgumentValidation
    {
        public static void ThrowIfNull(object value, string paramName)
        {
            if (value == null) throw new ArgumentNullException(paramName);
        }

        public static void ThrowIfNullOrEmpty(string value, string paramName)
        {
            if (value == null) throw new ArgumentNullException(paramName);
            if (value.Length == 0) throw new ArgumentException("Value cannot be empty.", paramName);
        }

        public static void ThrowIfNullOrWhitespace(string value, string paramName)
        {
            if (value == null) throw new ArgumentNullException(paramName);
            if (String.IsNullOrWhiteSpace(value)) throw new ArgumentException("Value cannot be empty or white space.", paramName);
        }

        public static void ThrowIf(bool condition, string paramName, string message)
        {
            if (condition) throw new ArgumentException(message, paramName);
        }
    }
}
