/*
 * Three horizontal sizing modes for report content, with explicit values 0 to 2.
 */
namespace Pims.Api.Reporting
{
    public enum HorizontalSizing
    {
        FixedNoSplitting = 0,
        FixedSplitting = 1,
        ShrinkToFit = 2
    }
}
