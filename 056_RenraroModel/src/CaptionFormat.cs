/*
 * Two caption formats, Names and ForReimport, with explicit values 0 and 1.
 */
namespace Renraro.Model
{
    public enum CaptionFormat
    {
        Names = 0,
        ForReimport = 1
    }
}
