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

        public static void ThrowIfNullOrEmpty(Guid? value, string paramName)
        {
            if (value == null) throw new ArgumentNullException(paramName);
            if (value.Value == Guid.Empty) throw new ArgumentException("Value cannot be empty.", paramName);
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

        public static void ThrowIfNull(object value)
        {
            ThrowIfNull(value, nameof(value));
        }

        public static void ThrowIfNullOrEmpty(string value)
        {
            ThrowIfNullOrEmpty(value, nameof(value));
        }

        public static void ThrowIfNullOrWhitespace(string value)
        {
            ThrowIfNullOrWhitespace(value, nameof(value));
        }

        public static void ThrowIfNullOrEmpty<T>(System.Collections.Generic.IEnumerable<T> value, string paramName = "value")
        {
            if (value == null) throw new ArgumentNullException(paramName);
            if (!System.Linq.Enumerable.Any(value)) throw new ArgumentException("Value cannot be empty.", paramName);
        }
    }
}
