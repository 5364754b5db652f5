using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>A setting changed or is missing, so the running work must start again from the settings.</summary>
    public class ConfigurationException : Exception
    {
        public ConfigurationException(string message) : base(message)
        {
        }
    }
}
