/*
 * Enums for action handling (explicit values 0 to 2), error outcome, and activation-link expiry
 * kind.
 */
namespace Renraro.Model
{
    public enum ActionHandling
    {
        Stop = 0,
        Skip = 1,
        Replace = 2
    }

    public enum ActionOnError
    {
        Fail,
        Warn
    }

    public enum ActivationLinkExpiryKind
    {
        WelcomeMessage,
        ResetPassword
    }
}
