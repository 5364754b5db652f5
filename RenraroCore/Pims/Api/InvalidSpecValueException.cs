using System;

namespace Pims.Api
{
    /// <summary>A value that a feature's value cannot hold (e.g. a string longer than the feature allows).</summary>
    public class InvalidSpecValueException : Exception
    {
        public readonly string SpecValue;

        public InvalidSpecValueException(string message, string specValue) : base(message)
        {
            SpecValue = specValue;
        }
    }
}
