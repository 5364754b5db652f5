/*
 * Rich text operations: extract plain text, take the selected rich text, and move selection edges
 * to word boundaries by changing the selection passed in.
 */
namespace Pims.Api.Reporting
{
    public interface IRichTextSelector
    {
        string SelectText(string richtext);
        string SelectRichtext(IRichTextSelection selection);
        void ShrinkSelectionToStartOfWord(IRichTextSelection selection);
        void ExpandSelectionToEndOfWord(IRichTextSelection selection);
    }
}
