using System;

namespace Pims.Web.Authentication
{
    /// <summary>Which signed-in callers a route accepts.</summary>
    [Flags]
    public enum RenraroJwtType
    {
        /// <summary>A Renraro user.</summary>
        User = 1,
        /// <summary>A Renraro user calling the API.</summary>
        API = 2,
        /// <summary>A Renraro administrator or super user.</summary>
        Administrator = 4,
        /// <summary>A Renraro user whose sign-in is verified (not a pending multi-factor sign-in).</summary>
        UserVerification = 8,
        /// <summary>A supplier-portal (organization) user.</summary>
        Organization = 16,
        OrganizationEditor = 32,
        OrganizationViewer = 64
    }
}
