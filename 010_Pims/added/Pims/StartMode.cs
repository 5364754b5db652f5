namespace Pims
{
    /// <summary>How the client was started (start-up parameter /StartMode=).</summary>
    public enum StartMode
    {
        Normal,
        PLMMode
    }
}
