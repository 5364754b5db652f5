/// <summary>
/// Maps a GeckoErrorCode to a table message and, when detail is non-empty, appends a separator and
/// the detail. ProfileFailed picks one of two messages, depending on whether options is null or has
/// an empty GeckoPrefFile. A code that no case matches leaves the message null. In that case a
/// non-empty detail is returned alone, and otherwise a fixed fallback text. For example, Timeout
/// with detail "x" yields the Timeout text, the separator and "x", while an unlisted code with "x"
/// yields just "x". None still gets its own message. IsNone is true only for GeckoErrorCode.None.
/// </summary>
internal static class GeckoErrorMessages
{
    public static bool IsNone (GeckoErrorCode code)
    {
        return code == GeckoErrorCode.None;
    }
    public static string DescribeError (GeckoErrorCode code, string detail, WebAlvetor.IG.Internal.Gecko.GeckoWorker.BaseOptions options)
    {
        string message = null;
        switch (code)
        {
        case GeckoErrorCode.None:
            message = StringTable.adwg (1990639915);
            break;
        case GeckoErrorCode.StartFailed:
            message = StringTable.adwg (1990639955);
            break;
        case GeckoErrorCode.ConnectionFailed:
            message = StringTable.adwg (1990640006);
            break;
        case GeckoErrorCode.Timeout:
            message = StringTable.adwg (1990640044);
            break;
        case GeckoErrorCode.LoadFailed:
            message = StringTable.adwg (1990639672);
            break;
        case GeckoErrorCode.ProcessExited:
            message = StringTable.adwg (1990639699);
            break;
        case GeckoErrorCode.ProfileFailed:
            if (options == null || string.IsNullOrEmpty (options.GeckoPrefFile))
            {
                message = StringTable.adwg (1990639775);
            }
            else
            {
                message = StringTable.adwg (1990641454);
            }
            break;
        case GeckoErrorCode.RenderFailed:
            message = StringTable.adwg (1990641636);
            break;
        case GeckoErrorCode.Cancelled:
            message = StringTable.adwg (1990641162);
            break;
        }
        if (message != null)
        {
            if (!string.IsNullOrEmpty (detail))
            {
                return message + StringTable.adwg (1990514570) + detail;
            }
            return message;
        }
        if (!string.IsNullOrEmpty (detail))
        {
            return detail;
        }
        return StringTable.adwg (1990641217);
    }
}
