/*
 * One feature's texts in one language: caption, alternative caption, abbreviation, unit and help.
 */
namespace Renraro.Model
{
    public interface ICFeatureInfo
    {
        int FeatureID { get; }
        string Language { get; }
        string Caption { get; }
        string CaptionAlternative { get; }
        string Abbr { get; }
        string Unit { get; }
        string Help { get; }
    }
}
