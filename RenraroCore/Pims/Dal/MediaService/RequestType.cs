namespace Pims.Dal.MediaService
{
    /// <summary>What a binary request asks for: I = an image (converted as requested), B = the stored binary as it is.</summary>
    public enum RequestType
    {
        I,
        B
    }
}
