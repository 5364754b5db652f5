/// <summary>
/// Holds a compression profile and a quality; the only constructor always replaces the initial
/// quality of 75.
/// </summary>
internal sealed class CompressionSettings {
    public CompressionProfile Profile;

    public int Quality = 75;
    public CompressionSettings(CompressionProfile profile, int quality) {
        Profile = profile; Quality = quality;
    }
}
