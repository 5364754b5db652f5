namespace Pims.Dal
{
    /// <summary>Which users by their directory origin (InvalidEntry: either).</summary>
    public enum FromADState
    {
        IsFromAD, IsNotFromAD, InvalidEntry
    }
}
