namespace Pims.Dal
{
    /// <summary>Whether a new item gets its default values (its base value) when added.</summary>
    public enum ApplyDefaultValues
    {
        No,
        Yes
    }
}
