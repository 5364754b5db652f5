/*
 * Selection state over rich text: the text and total positions are read-only, while start and
 * length can be set.
 */
namespace Pims.Api.Reporting
{
    public interface IRichTextSelection
    {
        string Richtext { get; }
        int SelectionStartPosition { get; set; }
        int SelectionLength { get; set; }
        int TotalPositions { get; }
    }
}
