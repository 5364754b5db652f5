using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>The requested entry does not exist.</summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }
    }
}
