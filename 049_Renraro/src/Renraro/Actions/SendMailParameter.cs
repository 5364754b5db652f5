/*
 * Eleven send-mail parameters numbered 0 to 10: inputs such as To and Subject, along with
 * SendSucceed and ErrorMessage.
 */
namespace Renraro.Actions
{
    public enum SendMailParameter
    {
        Smtp = 0,
        IgnoreError = 1,
        To = 2,
        Subject = 3,
        Body = 4,
        Cc = 5,
        Bcc = 6,
        Attachment = 7,
        ReplyTo = 8,
        SendSucceed = 9,
        ErrorMessage = 10
    }
}
