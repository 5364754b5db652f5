namespace Pims.Dal.MultiFactorAuthentications
{
    /// <summary>Where a sign-in code stands. Pending codes are mailed by the application server.</summary>
    public enum MultiFactorAuthenticationStatus
    {
        Pending = 0,
        Send = 1,
        SendFailed = 2,
        SignInCodeSentByEmail = 3,
        SignInCodeSentSuccessfully = 4,
        SignInCodeSendingError = 5
    }
}
