using System;

namespace Renraro.Lib.Validation
{
    /// <summary>Argument checks as extension methods.</summary>
    public static class ValidationExtensions
    {
        public static void ThrowIfNull(this object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        public static void ThrowIfNullOrEmpty(this Guid value, string name)
        {
            if (value == Guid.Empty)
                throw new ArgumentException("Value cannot be empty.", name);
        }
    }
}
