/*
 * Whether a row is commented out; No and RowComment are aliases.
 */
namespace Renraro.Model.ImporterExporterCommon
{
    public enum CommentKind
    { 
        NotCommentedOut,
        CommentedOut,
        No = NotCommentedOut,
        RowComment = CommentedOut
    }
}
