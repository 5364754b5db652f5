namespace Pims.Dal
{
    /// <summary>What a configuration node is for: its feature, in a language (empty: all).</summary>
    public interface ICConfigSpec
    {
        ICFeature RefFeature { get; }
        string Language { get; }
    }
}
