/// <summary>
/// Holds the image encoder and its quality setting, which defaults to 75.
/// </summary>
sealed class ImageExportOptions2 {
    public IImageEncoder encoder;
    public int Quality = 75;

    public ImageExportOptions2(IImageEncoder encoder, int quality) {
        this.encoder = encoder;
        Quality = quality;
    }
}
