using System;

namespace Pims.Api
{
    /// <summary>A value (spec value) a feature cannot hold, e.g. a string longer than the feature allows.</summary>
    public class InvalidSpecValueException : Exception
    {
        public InvalidSpecValueException(string message, string specValue)
            : base(message)
        {
            SpecValue = specValue;
        }

        public string SpecValue { get; }
    }
}
