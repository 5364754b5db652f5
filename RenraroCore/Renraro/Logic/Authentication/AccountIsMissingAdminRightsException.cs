using System;

namespace Renraro.Logic.Authentication
{
    /// <summary>The directory application lacks the rights to manage the product's groups.</summary>
    public class AccountIsMissingAdminRightsException : Exception
    {
        public AccountIsMissingAdminRightsException() : base("The account is missing admin rights in the directory.")
        {
        }

        public AccountIsMissingAdminRightsException(string message) : base(message)
        {
        }
    }
}
