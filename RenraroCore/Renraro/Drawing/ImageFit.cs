namespace Renraro.Drawing
{
    /// <summary>How an image is fitted into a requested size: Fit keeps it whole inside, Fill covers the size and crops, Stretch ignores the aspect ratio, None keeps the size.</summary>
    public enum ImageFit
    {
        Fit,
        Fill,
        Stretch,
        None
    }
}
