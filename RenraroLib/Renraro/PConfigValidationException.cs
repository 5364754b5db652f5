using System;

namespace Renraro
{
    /// <summary>A configuration breaks a rule; Caption names the check, the message tells what is wrong.</summary>
    public class PConfigValidationException : PUserException
    {
        public PConfigValidationException(string caption, string message) : base(message)
        {
            Caption = caption;
        }

        public string Caption { get; }
    }
}
