// Stand-in for the Norrovia host API: the kind of a task notification mail.

namespace Norrovia.Content.Files.Information
{
    public enum MessageType
    {
        Information,
        Warning,
        Error
    }
}
