using Renraro.Authentication;
using Pims;

namespace Renraro.Logic.Authentication
{
    /// <summary>
    /// Interface for helper methods related to multi-factor authentication (MFA) operations.
    /// Provides encapsulated business logic for MFA sign-in process including email notification and code validation.
    /// </summary>
    public interface IMfaHelper
    {
        /// <summary>
        /// Validates an authorization code by signin code with MFA identity.
        /// </summary>
        /// <param name="identity">The multi factor authentication claims identity containing the auth code.</param>
        /// <param name="signInCode">The signin code to validate against the authorization code.</param>
        /// <exception cref="AuthorizationInvalidSigninCodeException">Thrown when the provided signin code is invalid.</exception>
        void ValidateSignInCode(MultiFactorAuthenticationClaimsIdentity identity, int signInCode);

        /// <summary>
        /// Validates an authorization code by signin code with AuthorizationCode id.
        /// </summary>
        /// <param name="id">The authorization code ID to validate against.</param>
        /// <param name="signInCode">The signin code to validate against the authorization code.</param>
        /// <exception cref="AuthorizationInvalidSigninCodeException">Thrown when the provided signin code is invalid.</exception>
        void ValidateSignInCode(int id, int signInCode);

        /// <summary>
        /// Sends an MFA email to the current user's email address with the sign-in code.
        /// This method handles both the email sending logic and error handling.
        /// </summary>
        /// <param name="sesInfo">The session information containing current user details.</param>
        /// <param name="userLanguage">The user's preferred language for the email template.</param>
        /// <returns>The authorization code ID if email was sent successfully, null if sending was skipped (already attempted).</returns>
        int? SendMfaEmail(ISesInfo sesInfo, string userLanguage);
    }
}
