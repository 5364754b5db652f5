using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>Asked-for data does not exist.</summary>
    public class DataNotFoundException : Exception
    {
        public DataNotFoundException(string message) : base(message)
        {
        }
    }
}
