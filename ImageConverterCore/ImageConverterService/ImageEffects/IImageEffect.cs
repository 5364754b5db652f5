namespace ImageConverterService.ImageEffects
{
    /// <summary>
    /// A custom effect a conversion format carries (ImageEffect.Effect); the converter runs the
    /// ones that also implement IRasterImageEffect.
    /// </summary>
    public interface IImageEffect
    {
    }
}
